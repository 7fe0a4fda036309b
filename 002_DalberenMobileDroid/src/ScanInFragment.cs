/*
 * A three-step scan-in screen: an operator badge, then an inventory item label, then a location
 * label, after which a confirm button sends the collected values to the API. The base class passes
 * each scan to the handler at ScanSequenceIndex. An item or location handler that rejects a scan
 * sets the index back, so the same step runs again. Parsed values stay in fields until the confirm
 * call. ResetScan clears them and returns the screen to the badge step. Stop is called once a
 * location is accepted, and Start is called again after confirm or cancel.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using Dalberen.Core.Services;
using Dalberen.Mobile.Droid.Services;
using Dalberen.Core.Enums;
using Dalberen.Core.ViewModels.Scanner;

namespace Dalberen.Mobile.Droid;

/// <summary>
/// The operator id sent on confirm comes from _operatorId, which this class uses but does not
/// declare.
/// </summary>
public class ScanInFragment : BaseScanFragment
{
    private TextView _textViewInventoryItemId;
    private TextView _textViewInventoryLocationId;
    private Button _buttonScan;
    private ApiRestService _apiRestService;

    /// <summary>
    /// A value of 0 means no numeric item id was scanned. It is written directly by int.TryParse,
    /// which also sets it to 0 when parsing fails.
    /// </summary>
    private int _inventoryItemId;
    /// <summary>
    /// Stays null unless the item label was of the "IG" form.
    /// </summary>
    private string _barcodeId;
    private int _inventoryLocationId;
    /// <summary>
    /// Holds the text after "#" in a location label, and is empty otherwise.
    /// </summary>
    private string _inventoryLocationReason;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        _apiRestService = new ApiRestService();

        ScanSequenceIndex = 0;
        // Order matters: the base class dispatches each scan to the entry at
        // ScanSequenceIndex, so entry 0 handles the badge, 1 the item, 2 the location.
        ScanSequence = new List<Action<string>>
        {
            ScanUser,
            ScanInventoryItem,
            ScanInventoryLocation
        };
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The view is not attached to the container here, because the fragment host adds it.
        var view = inflater.Inflate(Resource.Layout.ScanInFragmentLayout, container, false);

        _buttonCancel = view.FindViewById<Button>(Resource.Id.ButtonCancel);
        _buttonScan = view.FindViewById<Button>(Resource.Id.ButtonScan);
        _textViewInventoryItemId = view.FindViewById<TextView>(Resource.Id.TextViewInventoryItemId);
        _textViewInventoryLocationId = view.FindViewById<TextView>(Resource.Id.TextViewInventoryLocationId);
        _textViewError = view.FindViewById<TextView>(Resource.Id.TextViewError);
        _textViewInstruction = view.FindViewById<TextView>(Resource.Id.TextViewInstruction);

        _buttonScan.Click += ButtonScan_Click;
        _buttonCancel.Click += ButtonCancel_Click;

        // This must come after the FindViewById calls, because ResetScan writes to those views.
        ResetScan();

        return view;
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    {
        Stop();
        ScanSequenceIndex = 0;
        ResetScan();
        ClearError();
        Start();
    }

    /// <summary>
    /// Whatever the response, the screen returns to the badge step afterwards, so each confirmed
    /// scan-in starts again from the operator.
    /// </summary>
    private async void ButtonScan_Click(object sender, EventArgs e)
    {
        AndHUD.Shared.Show(Activity, "Scan In");

        var request = new ScanInRequestViewModel()
        {
            OperatorId = _operatorId,
            InventoryItemId = _inventoryItemId,
            InventoryLocationId = _inventoryLocationId,
            BarcodeId = _barcodeId,
            InventoryLocationReason = _inventoryLocationReason
        };

        var response = await _apiRestService.ScanInAsync(request);

        AndHUD.Shared.Dismiss();

        // Any status other than Ok counts as a failure, and the dialog shows only the first error
        // message.
        if (response.Status == ResponseStatus.Ok)
        {
            PlaySoundService.PlaySystemSuccessSound();

            Toast.MakeText(Activity, "Scan In Successful", ToastLength.Short).Show();
        }
        else
        {
            PlaySoundService.PlaySystemErrorSound();

            var builder = new AlertDialog.Builder(Activity);
            builder.SetTitle("Scan In Failed");
            builder.SetMessage(response.ErrorResponse[0].Message + "\n\nPlease try again");
            builder.SetPositiveButton("OK", (senderAlert, args) => {
            });

            builder.Create().Show();
        }

        ScanSequenceIndex = 0;
        ResetScan();
        // Resumes scanning, matching the Stop call made when the location was accepted.
        Start();
    }    
    
    private void ResetScan()
    {
        ScanSequenceIndex = 0;

        _textViewInstruction.Text = "Scan User";
        _textViewInventoryItemId.Text = "- Item Id -";
        _textViewInventoryLocationId.Text = "- Location Id -";

        // The confirm button stays hidden until a valid location is scanned, and cancel stays
        // disabled until a valid item is scanned.
        _buttonScan.Visibility = ViewStates.Gone;
        _buttonCancel.Enabled = false;
        _postUserInstructionText = "Scan Item...";
        // The values are cleared because a later item or location label sets only some of them:
        // a barcode leaves the item id, a location without "#" leaves the reason.
        _inventoryItemId = 0;
        _barcodeId = null;
        _inventoryLocationId = 0;
        _inventoryLocationReason = string.Empty;
    }    
    
    /// <summary>
    /// UI changes go through RunOnUiThread, so they run on the UI thread whichever thread calls the
    /// handler.
    /// </summary>
    private void ScanInventoryItem(string scanData)
    {
        string? errorText = null;
        string? messageText = null;

        // An item label is either "II" plus a numeric id, or "IG" plus a barcode string. A bare
        // prefix of length 2 is rejected. For example, "II 42" gives item id 42.
        // A label whose text after "II" is not an integer is refused with the error text.
        if (scanData.StartsWith("II") && scanData.Length > 2 && int.TryParse(scanData.Replace("II", String.Empty).Trim(), out _inventoryItemId))
        {
            // Replace acts on every "II" in the label, not only the prefix. For example, "II 42"
            // displays as "Inventory Item Id:  42".
            messageText = scanData.Replace("II", "Inventory Item Id: ");
        }
        else if (scanData.StartsWith("IG") && scanData.Length > 2)
        {
            messageText = scanData.Replace("IG", "Inventory Item Id: ");
            // For example, "IGABC123" gives barcode "ABC123", and the numeric item id stays at its
            // reset value of 0.
            _barcodeId = scanData.Substring(2).Trim();
        }
        else
        {
            errorText = "Not a valid Inventory Item Id.";
        }

        Activity.RunOnUiThread(() => {
            ClearError();

            if(errorText != null) {
                SetError(errorText);
                // Index 1 makes the next scan be treated as an item scan again.
                ScanSequenceIndex = 1;
                return;
            }

            _buttonCancel.Enabled = true;
            _textViewInventoryItemId.Text = messageText;
            _textViewInstruction.Text = "Scan Location";
        });
    }    
    
    private void ScanInventoryLocation(string scanData)
    {
        string? errorText = null;
        string? messageText = null;

        // For example, "IL 7#Damaged" splits into "IL 7" and "Damaged", which gives location 7 and
        // reason "Damaged".
        var splits = scanData.Split("#".ToCharArray());
        if (scanData.StartsWith("IL") && scanData.Length > 2 && int.TryParse(splits[0].Replace("IL", String.Empty).Trim(), out _inventoryLocationId))
        {
            // The displayed text keeps the "#" and reason, for example "Inventory Location Id:
            // 7#Damaged".
            messageText = scanData.Replace("IL", "Inventory Location Id: ");

            // Only the segment right after the first "#" is kept, and any later segments are
            // ignored.
            if(splits.Length > 1)
            {
                _inventoryLocationReason = splits[1].Trim();
            }
        }
        else
        {
            errorText = "Not a valid Inventory Location Id.";
        }

        Activity.RunOnUiThread(() => {
            ClearError();

            if (errorText != null)
            {
                SetError(errorText);
                // Setting the index to 2 makes the next scan be treated as a location scan again.
                ScanSequenceIndex = 2;
                return;
            }

            _textViewInventoryLocationId.Text = messageText;
            _textViewInstruction.Text = "Confirm Scan if data is correct";
            // Confirm becomes available only here, after both an item and a location have been
            // accepted.
            _buttonScan.Visibility = ViewStates.Visible;
            Stop();
        });
    }    
}
