/*
 * Shared base for fragments that read barcodes through the EMDK scanner API and feed each scan
 * into an ordered list of step handlers. The lifecycle overrides request the EMDK manager and
 * obtain the barcode manager and scanner on open and resume. They release these on pause, close
 * and destroy. Once the scanner is enabled, the status handler submits a new read each time the
 * scanner reports Idle, so reads continue until Stop disables the device. Each decoded string goes
 * to ScanSequence[ScanSequenceIndex] on the UI thread after the index is advanced. Derived
 * fragments fill ScanSequence, may move the index back to repeat a step, and supply the views that
 * SetError and ClearError use; ScanUser stores the operator id they send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Microsoft.Maui.Storage;

using Dalberen.Core.Services;
using Dalberen.Mobile.Droid.Services;

using Symbol.XamarinEMDK;
using Symbol.XamarinEMDK.Barcode;

namespace Dalberen.Mobile.Droid;

public class BaseScanFragment : BaseFragment, EMDKManager.IEMDKListener
{
    private EMDKManager emdkManager = null;
    private BarcodeManager barcodeManager = null;
    private Scanner scanner = null;
    private IList<ScannerInfo> scannerList;
    private int scannerIndex = 0; // Keep track of current scanner index
    private int defaultIndex = 0; // Keep track of default scanner
    private int triggerIndex = 0; // Keep track of current trigger index
    private int dataCount = 0;
    /// <summary>
    /// Position in ScanSequence of the handler for the next scan; scanner_Data advances it and step
    /// handlers set it back on a rejected scan.
    /// </summary>
    protected int ScanSequenceIndex;
    /// <summary>
    /// Operator GUID text written by ScanUser and read by derived fragments when they build
    /// requests.
    /// </summary>
    protected string _operatorId;
    /// <summary>
    /// These three views are assigned by the derived fragment's view setup; SetError and ClearError
    /// use _textViewError without a null check.
    /// </summary>
    protected TextView _textViewError;
    protected TextView _textViewInstruction;
    protected Button _buttonCancel;

    /// <summary>
    /// Ordered step handlers; each receives the raw decoded string of one scan.
    /// </summary>
    protected List<Action<string>> ScanSequence = new List<Action<string>>();

    /// <summary>
    /// Prompt shown after a badge is accepted; set by the derived fragment.
    /// </summary>
    protected string _postUserInstructionText;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return base.OnCreateView(inflater, container, savedInstanceState);
    }

    /// <summary>
    /// Reads the stored server choice by blocking on the SecureStorage task. A missing key gives
    /// null, which Convert.ToInt32 turns into 0, while non-numeric text or a storage failure throws
    /// and is reported in a dialog. GetEMDKManager returns only a status here; the manager itself
    /// reaches this fragment, registered as listener, through OnOpened.
    /// </summary>
    public async override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Set the proper api server environment
        try
        {
            ApiRestService.SetServerSelection(Convert.ToInt32(SecureStorage.GetAsync("serverSelection").Result));
        }
        catch (Exception exception)
        {
            System.Console.WriteLine("Server Selection has failed: " + exception.Message + " - " + exception.StackTrace);
            AlertDialog.Builder errorAlert = new AlertDialog.Builder(Activity);
            errorAlert.SetTitle("Invalid Server Selection");
            errorAlert.SetMessage("Server selection is invalid or has failed.");
            errorAlert.SetPositiveButton("OK", (senderAlert, args) =>
            {
                return;
            });
            Dialog errorDialog = errorAlert.Create();
            errorDialog.Show();
        }
        var results = EMDKManager.GetEMDKManager(Android.App.Application.Context, this);
        if (results.StatusCode != EMDKResults.STATUS_CODE.Success)
        {
            System.Console.WriteLine("Status: EMDKManager object creation failed.");
        }
        else
        {
            // EMDKManager object creation success
            System.Console.WriteLine("Status: EMDKManager object creation succeeded.");
        }
    }

    /// <summary>
    /// Releases the scanner and the barcode feature but keeps emdkManager, so OnResume can get a
    /// new barcode manager from it.
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();

        // De-Initialize scanner
        DeInitScanner();

        // Clean up the objects created by EMDK manager
        if (barcodeManager != null)
        {
            barcodeManager.Connection -= barcodeManager_Connection;
            barcodeManager = null;
            scannerList = null;
        }

        if (emdkManager != null)
        {
            emdkManager.Release(EMDKManager.FEATURE_TYPE.Barcode);
        }
    }

    /// <summary>
    /// When the EMDK manager is already open, this gets the barcode manager again and refreshes
    /// scannerList before InitScanner picks a device. Before OnOpened has run, scannerList is still
    /// empty and InitScanner only logs and returns.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        if (emdkManager != null)
        {
            // Acquire the barcode manager resources
            try
            {
                barcodeManager = (BarcodeManager)emdkManager.GetInstance(EMDKManager.FEATURE_TYPE.Barcode);
                if (barcodeManager != null)
                {
                    barcodeManager.Connection += barcodeManager_Connection;
                }
                EnumerateScanners();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception: " + ex.StackTrace);
            }
        }
        if (scanner == null)
        {
            InitScanner();
        }
    }

    /// <summary>
    /// Releases every EMDK feature and drops the manager, whereas OnPause releases only the barcode
    /// feature.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        // De-Initialize scanner
        DeInitScanner();

        // Remove connection listener
        if (barcodeManager != null)
        {
            barcodeManager.Connection -= barcodeManager_Connection;
            barcodeManager = null;
        }

        // Release all the resources
        if (emdkManager != null)
        {
            emdkManager.Release();
            emdkManager = null;
        }
    }

    /// <summary>
    /// With the scanner enabled this submits one read. With it disabled this only enables it, and
    /// scanner_Status submits a read when the scanner reports Idle.
    /// </summary>
    protected void Start()
    {
        if (scanner == null)
        {
            InitScanner();
        }

        if (scanner != null)
        {
            try
            {
                if (scanner.IsEnabled)
                {
                    scanner.Read();
                }
                else
                {
                    scanner.Enable();
                    System.Console.WriteLine("Status: Scanner is not enabled, enbaling");
                }
            }
            catch (ScannerException e)
            {
                System.Console.WriteLine("Status: " + e.Message);
                System.Console.WriteLine(e.StackTrace);
            }
        }
    }

    /// <summary>
    /// Cancels any pending read and disables the device but keeps the scanner object and its
    /// handlers, so Start can enable it again without calling InitScanner.
    /// </summary>
    protected void Stop()
    {
        if (scanner != null)
        {
            try
            {
                scanner.CancelRead();
                scanner.Disable();
            }
            catch (ScannerException e)
            {
                System.Console.WriteLine("Status: " + e.Message);
                System.Console.WriteLine(e.StackTrace);
            }
        }
    }

    /// <summary>
    /// EMDK listener callback for a closed manager: drops the barcode manager and releases and
    /// clears the EMDK manager.
    /// </summary>
    public void OnClosed()
    {
        if (emdkManager != null)
        {
            // Remove connection listener
            if (barcodeManager != null)
            {
                barcodeManager.Connection -= barcodeManager_Connection;
                barcodeManager = null;
            }

            // Release all the resources
            emdkManager.Release();
            emdkManager = null;
        }
    }

    /// <summary>
    /// Receives the manager requested in OnCreate, gets the barcode manager and the supported
    /// scanner list, and then calls Start, which creates the scanner and begins reading.
    /// </summary>
    public void OnOpened(EMDKManager emdkManagerInstance)
    {
        emdkManager = emdkManagerInstance;
        // Acquire the barcode manager resources
        try
        {
            barcodeManager = (BarcodeManager)emdkManager.GetInstance(EMDKManager.FEATURE_TYPE.Barcode);
            // Add connection listener
            if (barcodeManager != null)
            {
                barcodeManager.Connection += barcodeManager_Connection;
            }
            EnumerateScanners();
        }
        catch (Exception ex)
        {
            System.Console.WriteLine("Exception:" + ex.StackTrace);
        }
        Start();
    }

    /// <summary>
    /// Assigned only here, so every Idle status submits another read.
    /// </summary>
    private bool isContinuousMode = true;
    /// <summary>
    /// Last status text built by scanner_Status; connection log lines include it.
    /// </summary>
    private string statusString = "";

    /// <summary>
    /// Acts only for a scanner whose friendly name equals TAG, ignoring case. For that scanner a
    /// connect rebuilds it and applies the trigger and decoder settings, and a disconnect releases
    /// it. Other scanners are only logged.
    /// </summary>
    void barcodeManager_Connection(object sender, BarcodeManager.ScannerConnectionEventArgs e)
    {
        string TAG = "";
        ScannerInfo scannerInfo = e.P0;
        BarcodeManager.ConnectionState connectionState = e.P1;
        var statusExtScanner = connectionState.ToString();

        String scannerNameExtScanner = scannerInfo.FriendlyName;
        if (TAG.ToLower().Equals(scannerNameExtScanner.ToLower()))
        {
            System.Console.WriteLine("Status: " + scannerNameExtScanner + ":" + statusExtScanner);
            if (connectionState == BarcodeManager.ConnectionState.Connected)
            {
                DeInitScanner();
                InitScanner();
                SetTrigger();
                SetDecoders();
            }
            if (connectionState == BarcodeManager.ConnectionState.Disconnected)
            {
                DeInitScanner();
            }
            System.Console.WriteLine("Status: " + scannerNameExtScanner + ":" + statusExtScanner);
            return;
        }
        System.Console.WriteLine("Status: " + statusString + " " + scannerNameExtScanner + ":" + statusExtScanner);
    }

    /// <summary>
    /// Stores the supported devices in scannerList for InitScanner and records the position of the
    /// device flagged as default in defaultIndex. If several devices are flagged, the last one
    /// wins; if none is, defaultIndex keeps its previous value, 0 at first.
    /// </summary>
    private void EnumerateScanners()
    {
        if (barcodeManager != null)
        {
            int i = 0;
            List<string> friendlyNameList = new List<string>();
            scannerList = barcodeManager.SupportedDevicesInfo;
            if (scannerList != null && scannerList.Count > 0)
            {
                foreach (var device in scannerList)
                {
                    var scannerName = device.FriendlyName;
                    friendlyNameList.Add(scannerName);
                    if (device.IsDefaultScanner)
                    {
                        defaultIndex = i;
                    }
                    ++i;
                }
                System.Console.WriteLine("Status: Scanner not there .");
            }
            else
            {
                System.Console.WriteLine("Status: " + "Failed to get the list of supported scanner devices! Please close and restart the application.");
            }
        }
    }

    /// <summary>
    /// Does nothing when a scanner already exists, so Start, OnResume and the setters can all call
    /// it. It needs scannerList from EnumerateScanners; without it, it logs and leaves scanner
    /// null.
    /// </summary>
    private void InitScanner()
    {
        if (scanner == null)
        {
            if ((scannerList != null) && (scannerList.Count > 0))
            {
                // Uses the "2D Barcode Imager" device, or the default scanner when the list has no
                // device by that name.
                ScannerInfo sconfig = scannerList.FirstOrDefault(x => x.FriendlyName == "2D Barcode Imager") ?? scannerList[defaultIndex];

                scanner = barcodeManager.GetDevice(sconfig);
            }
            else
            {
                System.Console.WriteLine("Status: " + "Failed to get the specified scanner device! Please close and restart the application.");
                return;
            }

            // The Data and Status handlers are attached before Enable, so events raised once the
            // device is enabled reach scanner_Status and scanner_Data.
            if (scanner != null)
            {
                scanner.Data += scanner_Data;
                scanner.Status += scanner_Status;

                try
                {
                    scanner.Enable();
                }
                catch (ScannerException e)
                {
                    System.Console.WriteLine(e.StackTrace);
                }
            }
            else
            {
                System.Console.WriteLine("Status: " + "Failed to initialize the scanner device.");
            }
        }
    }

    /// <summary>
    /// Only the Idle state acts: it waits 100 ms and submits the next read, which keeps scanning
    /// continuous. Every other state only records and logs statusString.
    /// </summary>
    void scanner_Status(object sender, Scanner.StatusEventArgs e)
    {
        StatusData statusData = e.P0;
        StatusData.ScannerStates state = e.P0.State;
        if (state == StatusData.ScannerStates.Idle)
        {
            statusString = "Status: " + statusData.FriendlyName + " is enabled and idle...";
            System.Console.WriteLine(statusString);

            // submit read
            if (isContinuousMode)
            {
                try
                {
                    // An attempt to use the scanner continuously and rapidly (with a delay < 100 ms between scans)
                    // may cause the scanner to pause momentarily before resuming the scanning.
                    // Hence add some delay (>= 100ms) before submitting the next read.
                    try
                    {
                        Thread.Sleep(100);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.StackTrace);
                    }
                    scanner.Read();
                }
                catch (ScannerException ex)
                {
                    statusString = "Status: " + ex.Message;
                    System.Console.WriteLine(statusString);
                    System.Console.WriteLine(ex.StackTrace);
                }
                catch (NullReferenceException ex)
                {
                    statusString = "Status: An error has occurred.";
                    System.Console.WriteLine(statusString);
                    System.Console.WriteLine(ex.StackTrace);
                }
            }
        }
        if (state == StatusData.ScannerStates.Waiting)
        {
            statusString = "Status: " + "Scanner is waiting for trigger press...";
            System.Console.WriteLine(statusString);
        }
        if (state == StatusData.ScannerStates.Scanning)
        {
            statusString = "Status: " + "Scanning...";
            System.Console.WriteLine(statusString);
        }
        if (state == StatusData.ScannerStates.Disabled)
        {
            statusString = "Status: " + statusData.FriendlyName + " is disabled.";
            System.Console.WriteLine(statusString);
        }
        if (state == StatusData.ScannerStates.Error)
        {
            statusString = "Status: " + "An error has occurred.";
            System.Console.WriteLine(statusString);
        }
    }

    /// <summary>
    /// Ignores collections that are null or not successful. For example, with ScanSequenceIndex at
    /// 2 a barcode scan runs ScanSequence[2] and leaves the index at 3. If that handler rejects the
    /// scan, it sets the index back to 2.
    /// </summary>
    void scanner_Data(object sender, Scanner.DataEventArgs e)
    {
        ScanDataCollection scanDataCollection = e.P0;
        if ((scanDataCollection != null) && (scanDataCollection.Result == ScannerResults.Success))
        {
            IList<ScanDataCollection.ScanData> scanData = scanDataCollection.GetScanData();
            foreach (ScanDataCollection.ScanData data in scanData)
            {
                String dataString = data.Data;
                System.Console.WriteLine(dataString);
                // The handler is taken and the index moved on before the handler is posted to the
                // UI thread, so a step handler that moves ScanSequenceIndex back on a bad scan has
                // the last word.
                var action = ScanSequence[ScanSequenceIndex];
                ScanSequenceIndex++;
                Activity.RunOnUiThread(() =>
                {
                    action(dataString);
                });
            }
        }
    }

    /// <summary>
    /// Cancels and disables the device before detaching handlers and releasing it, then clears
    /// scanner so the next InitScanner gets a new device. Scanner exceptions are logged, and the
    /// teardown still reaches the handler removal and scanner = null.
    /// </summary>
    private void DeInitScanner()
    {
        if (scanner != null)
        {
            try
            {
                scanner.CancelRead();
                scanner.Disable();
            }
            catch (ScannerException e)
            {
                System.Console.WriteLine(e.StackTrace);
            }

            scanner.Data -= scanner_Data;
            scanner.Status -= scanner_Status;

            try
            {
                scanner.Release();
            }
            catch (ScannerException e)
            {
                System.Console.WriteLine(e.StackTrace);
            }
            scanner = null;
        }
    }

    /// <summary>
    /// triggerIndex is assigned only at declaration, so this sets the hardware trigger. Any value
    /// other than 0 or 1 would leave the trigger type as it is.
    /// </summary>
    private void SetTrigger()
    {
        if (scanner == null)
        {
            InitScanner();
        }
        if (scanner != null)
        {
            switch (triggerIndex)
            {
                case 0:
                    scanner.TriggerType = Scanner.TriggerTypes.Hard;
                    break;
                case 1:
                    scanner.TriggerType = Scanner.TriggerTypes.SoftAlways;
                    break;
            }
        }
    }

    /// <summary>
    /// Runs only on an enabled scanner. It reads the current configuration, turns on the EAN-8,
    /// EAN-13, Code 39 and Code 128 decoders, and writes the configuration back, leaving other
    /// decoders as they were.
    /// </summary>
    private void SetDecoders()
    {
        if (scanner == null)
        {
            InitScanner();
        }
        if ((scanner != null) && (scanner.IsEnabled))
        {
            try
            {
                var config = scanner.GetConfig();

                config.DecoderParams.Ean8.Enabled = true;
                config.DecoderParams.Ean13.Enabled = true;
                config.DecoderParams.Code39.Enabled = true;
                config.DecoderParams.Code128.Enabled = true;

                scanner.SetConfig(config);
            }
            catch (ScannerException e)
            {
                System.Console.WriteLine(e.StackTrace);
            }
        }
    }


    /// <summary>
    /// Accepts U followed by at least five more characters that parse as a GUID once every U is
    /// removed. The operator id is stored in Guid's default lowercase hyphenated form. _operatorId
    /// is written even when parsing fails, but that path shows the error and returns the sequence
    /// to the badge step.
    /// </summary>
    protected void ScanUser(string scanData)
    {
        string errorText = null;
        if (scanData.StartsWith("U") && scanData.Length > 5)
        {
            Guid operatorIdGuid;
            if (!Guid.TryParse(scanData.Replace("U", "").Trim(), out operatorIdGuid))
            {
                errorText = "Invalid User scan";
            }
            _operatorId = operatorIdGuid.ToString();
        }
        else
        {
            errorText = "Invalid User scan";
        }
        Activity.RunOnUiThread(() =>
        {
            ClearError();
            if (errorText != null)
            {
                SetError(errorText);
                // Returns to the badge step.
                ScanSequenceIndex = 0;
                return;
            }
            // Skipped when the derived fragment leaves _textViewInstruction unassigned.
            if (_textViewInstruction != null)
            {
                _textViewInstruction.Text = _postUserInstructionText;
            }
        });
    }

    /// <summary>
    /// Plays the error sound each time a message is shown.
    /// </summary>
    protected void SetError(string text)
    {
        PlaySoundService.PlaySystemErrorSound();
        _textViewError.Text = text;
        _textViewError.Visibility = ViewStates.Visible;
    }

    /// <summary>
    /// Each step calls this before showing its result, so an earlier error is hidden once a good
    /// scan arrives.
    /// </summary>
    protected void ClearError()
    {
        _textViewError.Text = string.Empty;
        _textViewError.Visibility = ViewStates.Gone;
    }
}
