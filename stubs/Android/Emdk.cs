// Stand-in for the Zebra EMDK scanner library (Symbol.XamarinEMDK), which needs a Zebra device.
using Android.Content;
using AndroidStandIn;
using Symbol.XamarinEMDK.Barcode;

namespace Symbol.XamarinEMDK;

/// <summary>
/// Hands out the barcode feature. The app gets it through its listener's OnOpened, which arrives
/// later on the UI thread, never during GetEMDKManager.
/// </summary>
public sealed class EMDKManager
{
    public interface IEMDKListener
    {
        void OnOpened(EMDKManager emdkManager);
        void OnClosed();
    }

    public enum FEATURE_TYPE
    {
        Barcode,
    }

    private readonly object _lock = new();
    private BarcodeManager? _barcodeManager;

    private EMDKManager()
    {
    }

    public static EMDKResults GetEMDKManager(Context context, IEMDKListener listener)
    {
        var manager = new EMDKManager();
        UiThread.Post(() => listener.OnOpened(manager));
        return new EMDKResults(EMDKResults.STATUS_CODE.Success);
    }

    /// <summary>The barcode manager for Barcode; the same one until the feature is released.</summary>
    public object GetInstance(FEATURE_TYPE featureType)
    {
        lock (_lock) return _barcodeManager ??= new BarcodeManager();
    }

    /// <summary>Releases the feature's manager and every scanner it handed out.</summary>
    public void Release(FEATURE_TYPE featureType)
    {
        BarcodeManager? released;
        lock (_lock)
        {
            released = _barcodeManager;
            _barcodeManager = null;
        }
        released?.Release();
    }

    public void Release() => Release(FEATURE_TYPE.Barcode);
}

public sealed class EMDKResults
{
    public enum STATUS_CODE
    {
        Success,
        Failure,
    }

    internal EMDKResults(STATUS_CODE statusCode) => StatusCode = statusCode;

    public STATUS_CODE StatusCode { get; }
}
