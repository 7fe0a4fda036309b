/*
 * Runs a four-scan workflow that adds one inventory item. The scans are an operator badge, a
 * product code, a barcode and an inventory location, read in that order through the scan sequence
 * that the base class drives. Each step handler checks the scan's prefix, stores the parsed value
 * in a field and updates the on-screen text. On a bad scan the handler sets ScanSequenceIndex back
 * so the same step repeats. After the location step the scanner is disabled and a confirm button
 * appears; confirming sends the collected values to the API and then restarts from the badge step
 * whatever the result, while cancel discards the scans and restarts the same way.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidHUD;

using Dalberen.Core.Models;
using Dalberen.Core.Services;
using Dalberen.Core.ViewModels.Scanner;
using Dalberen.Mobile.Droid.Services;

namespace Dalberen.Mobile.Droid;

public class AddInventoryFromProductFragment : BaseScanFragment
{
    TextView _textViewBarCodeId;
    TextView _textViewProductId;
    TextView _textViewInventoryLocationId;

    Button _buttonScan;

    private ApiRestService _apiRestService;
    /// <summary>
    /// Values parsed by the product, barcode and location steps; they are read only when the
    /// confirm button builds the request.
    /// </summary>
    private string _barCodeId;
    private int _productId;
    private int _inventoryLocationId;



    /// <summary>
    /// The base class runs handlers by their position in ScanSequence: 0 is the badge, 1 the
    /// product, 2 the barcode and 3 the location. The index each error path sets back depends on
    /// this order.
    /// </summary>
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        _apiRestService = new ApiRestService();
        ScanSequenceIndex = 0;
        // Scan Instruction sequence
        ScanSequence = new List<Action<string>>() {
            ScanUser,
            ScanProduct,
            ScanBarCode,
            ScanInventoryLocation,
        };
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // This assigns the base-class fields _buttonCancel, _textViewError and
        // _textViewInstruction, which SetError, ClearError and ScanUser write to. ResetScan runs
        // last because it writes to the views looked up here.
        var view = inflater.Inflate(Resource.Layout.Fragment_AddInventoryFromProductFragment, container, false);

        _buttonCancel = view.FindViewById<Button>(Resource.Id.buttonCancel);
        _buttonScan = view.FindViewById<Button>(Resource.Id.buttonAddInventoryFromProductScan);
        _textViewProductId = view.FindViewById<TextView>(Resource.Id.textViewAddInventoryFromProductProductId);
        _textViewBarCodeId = view.FindViewById<TextView>(Resource.Id.textViewAddInventoryFromProductBarcodeId);
        _textViewInventoryLocationId = view.FindViewById<TextView>(Resource.Id.textViewAddInventoryFromProductInventoryLocationId);
        _textViewError = view.FindViewById<TextView>(Resource.Id.textViewAddInventoryFromProductError);
        _textViewInstruction = view.FindViewById<TextView>(Resource.Id.textViewAddInventoryFromProductScanInstruction);

        _buttonScan.Click += ButtonScan_Click;
        _buttonCancel.Click += ButtonCancel_Click;

        ResetScan();

        return view;
    }

    /// <summary>
    /// Disables the scanner, returns to the badge step with cleared fields and no error shown, then
    /// enables reading again.
    /// </summary>
    private void ButtonCancel_Click(object sender, EventArgs e)
    {
        Stop();
        ScanSequenceIndex = 0;
        ResetScan();
        ClearError();
        Start();
    }

    /// <summary>
    /// The request carries the operator id from the badge step and the three values from the later
    /// steps. An Ok status plays a success sound and shows a toast; any other status plays an error
    /// sound and shows the first error message in a dialog. After either outcome the sequence goes
    /// back to index 0, so the next item needs a new badge scan.
    /// </summary>
    private async void ButtonScan_Click(object sender, EventArgs e)
    {
        AndHUD.Shared.Show(Activity, "Scan In");
        var response = await _apiRestService.CreateInventoryItemAsync(new CreateInventoryRequestViewModel
        {
            OperatorId = _operatorId,
            ProductId = _productId,
            BarCodeId = _barCodeId,
            InventoryLocationId = _inventoryLocationId
        });
        AndHUD.Shared.Dismiss();
        if (response.Status == Core.Enums.ResponseStatus.Ok)
        {
            PlaySoundService.PlaySystemSuccessSound();
            Toast.MakeText(Activity, "Add Inventory Successful", ToastLength.Short).Show();
        }
        else
        {
            PlaySoundService.PlaySystemErrorSound();
            AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
            alert.SetTitle("Add Inventory Failed");
            alert.SetMessage(response.ErrorResponse[0].Message + "\n\nPlease try again");
            alert.SetPositiveButton("OK", (senderAlert, args) =>
            {
                return;
            });
            Dialog dialog = alert.Create();
            dialog.Show();
        }
        ScanSequenceIndex = 0;
        ResetScan();
        Start();
    }

    /// <summary>
    /// Shows the badge prompt, placeholder text in all three value fields, hides the confirm button
    /// and disables cancel until a product is read. _postUserInstructionText is the prompt ScanUser
    /// shows once a badge is accepted.
    /// </summary>
    private void ResetScan()
    {
        ScanSequenceIndex = 0;
        _textViewInstruction.Text = "Scan User";
        _textViewProductId.Text = "- Product Id -";
        _textViewBarCodeId.Text = "- Barcode Id -";
        _textViewInventoryLocationId.Text = "- Location Id -";
        _buttonScan.Visibility = ViewStates.Gone;
        _buttonCancel.Enabled = false;
        _postUserInstructionText = "Scan Item...";
    }

    /// <summary>
    /// Accepts PD followed by a whole number. For PD123 the parse stores 123 in _productId and the
    /// label reads Product Id: 123. A failed TryParse still writes 0 into _productId.
    /// </summary>
    private void ScanProduct(string scanData)
    {
        string errorText = null;
        string messageText = null;
        // Replace removes every "PD" in the value, not only the prefix; text that is not a whole
        // number is refused below.
        if (scanData.StartsWith("PD") && scanData.Length > 2 && int.TryParse(scanData.Replace("PD", string.Empty).Trim(), out _productId))
        {
            messageText = scanData.Replace("PD", "Product Id: ");
        }
        else
        {
            errorText = "Not a valid Product Id.";
        }
        Activity.RunOnUiThread(() =>
        {
            ClearError();
            if (errorText != null)
            {
                SetError(errorText);
                // Index 1 repeats the product step.
                ScanSequenceIndex = 1;
                return;
            }
            // Cancel becomes usable only after a product scan is accepted.
            _buttonCancel.Enabled = true;
            _textViewProductId.Text = messageText;
            _textViewInstruction.Text = "Scan Barcode";
        });
    }

    /// <summary>
    /// Accepts IG- followed by at least one character, kept as text rather than parsed. For IG-A7
    /// the stored id is A7 and the label reads Barcode Id: A7.
    /// </summary>
    private void ScanBarCode(string scanData)
    {
        string errorText = null;
        string messageText = null;
        if (scanData.StartsWith("IG-") && scanData.Length > 3)
        {
            messageText = scanData.Replace("IG-", "Barcode Id: ");
            _barCodeId = scanData.Substring(3).Trim();
        }
        else
        {
            errorText = "Not a valid Barcode Id.";
        }
        Activity.RunOnUiThread(() =>
        {
            ClearError();
            if (errorText != null)
            {
                SetError(errorText);
                // Index 2 repeats the barcode step.
                ScanSequenceIndex = 2;
                return;
            }
            _buttonCancel.Enabled = true;
            _textViewBarCodeId.Text = messageText;
            _textViewInstruction.Text = "Scan Location";
        });
    }

    /// <summary>
    /// Works like the product step with the IL prefix: IL42 stores 42 in _inventoryLocationId and
    /// shows Inventory Location Id: 42.
    /// </summary>
    private void ScanInventoryLocation(string scanData)
    {
        string errorText = null;
        string messageText = null;
        if (scanData.StartsWith("IL") && scanData.Length > 2 && int.TryParse(scanData.Replace("IL", string.Empty).Trim(), out _inventoryLocationId))
        {
            messageText = scanData.Replace("IL", "Inventory Location Id: ");
        }
        else
        {
            errorText = "Not a valid Inventory Location Id.";
        }
        Activity.RunOnUiThread(() =>
        {
            ClearError();
            if (errorText != null)
            {
                SetError(errorText);
                // Index 3 repeats the location step.
                ScanSequenceIndex = 3;
                return;
            }
            _textViewInventoryLocationId.Text = messageText;
            _textViewInstruction.Text = "Confirm Scan if data is correct";
            _buttonScan.Visibility = ViewStates.Visible;
            // Disables the scanner while the confirm button is shown; both confirm and cancel call
            // Start again.
            Stop();
        });
    }
}
