// Stand-in for the Zebra EMDK scanner library's barcode part (Symbol.XamarinEMDK.Barcode), which needs a Zebra device.
using AndroidStandIn;

namespace Symbol.XamarinEMDK.Barcode;

/// <summary>Lists the device's one scanner, the built-in "2D Barcode Imager", and opens it.</summary>
public sealed class BarcodeManager
{
    public enum ConnectionState
    {
        Connected,
        Disconnected,
    }

    public sealed class ScannerConnectionEventArgs : EventArgs
    {
        public ScannerConnectionEventArgs(ScannerInfo p0, ConnectionState p1)
        {
            P0 = p0;
            P1 = p1;
        }

        public ScannerInfo P0 { get; }
        public ConnectionState P1 { get; }
    }

    private readonly List<Scanner> _handedOut = new();

    internal BarcodeManager()
    {
    }

#pragma warning disable CS0067 // The built-in imager never connects or disconnects, so this is never raised.
    public event EventHandler<ScannerConnectionEventArgs>? Connection;
#pragma warning restore CS0067

    public IList<ScannerInfo> SupportedDevicesInfo { get; } =
        new List<ScannerInfo> { new ScannerInfo("2D Barcode Imager", isDefaultScanner: true) };

    public Scanner GetDevice(ScannerInfo scannerInfo)
    {
        var scanner = new Scanner(scannerInfo);
        lock (_handedOut) _handedOut.Add(scanner);
        return scanner;
    }

    internal void Release()
    {
        List<Scanner> scanners;
        lock (_handedOut)
        {
            scanners = _handedOut.ToList();
            _handedOut.Clear();
        }
        foreach (var scanner in scanners) scanner.Release();
    }
}

public sealed class ScannerInfo
{
    internal ScannerInfo(string friendlyName, bool isDefaultScanner)
    {
        FriendlyName = friendlyName;
        IsDefaultScanner = isDefaultScanner;
    }

    public string FriendlyName { get; }
    public bool IsDefaultScanner { get; }
}

/// <summary>
/// One opened scanner. A scan reaches it only while it is enabled and a read is pending; Data and
/// Status are raised on a background thread, as the device raises them.
/// </summary>
public sealed class Scanner
{
    public enum TriggerTypes
    {
        Hard,
        SoftAlways,
    }

    public sealed class DataEventArgs : EventArgs
    {
        public DataEventArgs(ScanDataCollection p0) => P0 = p0;

        public ScanDataCollection P0 { get; }
    }

    public sealed class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(StatusData p0) => P0 = p0;

        public StatusData P0 { get; }
    }

    // One lock for every scanner's state and for the registry of scanners not yet released.
    private static readonly object _gate = new();
    private static readonly List<Scanner> _live = new();

    private readonly ScannerInfo _info;
    private ScannerConfig _config = new();
    private bool _enabled;
    private bool _readPending;
    private bool _released;

    internal Scanner(ScannerInfo info)
    {
        _info = info;
        lock (_gate) _live.Add(this);
    }

    public event EventHandler<DataEventArgs>? Data;
    public event EventHandler<StatusEventArgs>? Status;

    public TriggerTypes TriggerType { get; set; } = TriggerTypes.Hard;

    public bool IsEnabled
    {
        get { lock (_gate) return _enabled; }
    }

    /// <summary>Enables the scanner; it then reports Idle, the app's cue to call Read.</summary>
    public void Enable()
    {
        lock (_gate)
        {
            ThrowIfReleased();
            if (_enabled) return;
            _enabled = true;
        }
        RaiseStatus(StatusData.ScannerStates.Idle);
    }

    /// <summary>Disables the scanner, dropping a pending read, and reports Disabled.</summary>
    public void Disable()
    {
        lock (_gate)
        {
            ThrowIfReleased();
            if (!_enabled) return;
            _enabled = false;
            _readPending = false;
        }
        RaiseStatus(StatusData.ScannerStates.Disabled);
    }

    /// <summary>Submits a read: the next scan is delivered to this scanner.</summary>
    public void Read()
    {
        lock (_gate)
        {
            ThrowIfReleased();
            if (!_enabled) throw new ScannerException("Scanner is not enabled.");
            if (_readPending) throw new ScannerException("A read is already pending.");
            _readPending = true;
        }
    }

    public void CancelRead()
    {
        lock (_gate)
        {
            ThrowIfReleased();
            _readPending = false;
        }
    }

    /// <summary>Closes the scanner: disabled, with no read, and no longer receiving scans.</summary>
    public void Release()
    {
        lock (_gate)
        {
            _released = true;
            _enabled = false;
            _readPending = false;
            _live.Remove(this);
        }
    }

    public ScannerConfig GetConfig()
    {
        lock (_gate) return _config.Copy();
    }

    public void SetConfig(ScannerConfig config)
    {
        lock (_gate) _config = config.Copy();
    }

    /// <summary>
    /// Delivers a scan to the scanner that is reading: clears its read and, on one background
    /// operation, raises Data with the scan and then Status Idle (the end of the read). Returns false
    /// when no scanner is enabled with a read pending.
    /// </summary>
    internal static bool Deliver(string data)
    {
        Scanner? scanner;
        lock (_gate)
        {
            scanner = _live.LastOrDefault(s => s._enabled && s._readPending);
            if (scanner == null) return false;
            scanner._readPending = false;
        }
        var collection = new ScanDataCollection(ScannerResults.Success, new[] { new ScanDataCollection.ScanData(data) });
        UiThread.RunInBackground(() =>
        {
            scanner.Data?.Invoke(scanner, new DataEventArgs(collection));
            scanner.OnStatus(StatusData.ScannerStates.Idle);
        });
        return true;
    }

    /// <summary>
    /// The scanner's state for the screen: "reading", "enabled, not reading", "disabled", or "none"
    /// when no scanner is open.
    /// </summary>
    internal static string State
    {
        get
        {
            lock (_gate)
            {
                if (_live.Any(s => s._enabled && s._readPending)) return "reading";
                if (_live.Any(s => s._enabled)) return "enabled, not reading";
                return _live.Count > 0 ? "disabled" : "none";
            }
        }
    }

    /// <summary>Forgets every open scanner, for a new app in the same process.</summary>
    internal static void Reset()
    {
        List<Scanner> scanners;
        lock (_gate) scanners = _live.ToList();
        foreach (var scanner in scanners) scanner.Release();
    }

    private void ThrowIfReleased()
    {
        if (_released) throw new ScannerException("Scanner is released.");
    }

    // The handlers are read when the background thread runs, so handlers removed by then are not called.
    private void RaiseStatus(StatusData.ScannerStates state) => UiThread.RunInBackground(() => OnStatus(state));

    private void OnStatus(StatusData.ScannerStates state) =>
        Status?.Invoke(this, new StatusEventArgs(new StatusData(state, _info.FriendlyName)));
}

public sealed class ScannerConfig
{
    public sealed class Decoder
    {
        public bool Enabled { get; set; }
    }

    public sealed class Decoders
    {
        public Decoder Ean8 { get; } = new();
        public Decoder Ean13 { get; } = new();
        public Decoder Code39 { get; } = new();
        public Decoder Code128 { get; } = new();
    }

    internal ScannerConfig()
    {
    }

    public Decoders DecoderParams { get; } = new();

    internal ScannerConfig Copy()
    {
        var copy = new ScannerConfig();
        copy.DecoderParams.Ean8.Enabled = DecoderParams.Ean8.Enabled;
        copy.DecoderParams.Ean13.Enabled = DecoderParams.Ean13.Enabled;
        copy.DecoderParams.Code39.Enabled = DecoderParams.Code39.Enabled;
        copy.DecoderParams.Code128.Enabled = DecoderParams.Code128.Enabled;
        return copy;
    }
}

public sealed class StatusData
{
    public enum ScannerStates
    {
        Idle,
        Waiting,
        Scanning,
        Disabled,
        Error,
    }

    internal StatusData(ScannerStates state, string friendlyName)
    {
        State = state;
        FriendlyName = friendlyName;
    }

    public ScannerStates State { get; }
    public string FriendlyName { get; }
}

public sealed class ScanDataCollection
{
    public sealed class ScanData
    {
        internal ScanData(string data) => Data = data;

        public string Data { get; }
    }

    private readonly IList<ScanData> _scanData;

    internal ScanDataCollection(ScannerResults result, IList<ScanData> scanData)
    {
        Result = result;
        _scanData = scanData;
    }

    public ScannerResults Result { get; }

    public IList<ScanData> GetScanData() => _scanData;
}

public enum ScannerResults
{
    Success,
    Failure,
}

public sealed class ScannerException : Exception
{
    public ScannerException(string message) : base(message)
    {
    }
}
