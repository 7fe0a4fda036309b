using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using Microsoft.Maui.Storage;
using Dalberen.Core.Enums;
using Dalberen.Core.Services;
using Dalberen.Core.ViewModels.Scanner;
using Dalberen.Mobile.Droid.Services;
using System;
using System.Collections.Generic;

namespace Dalberen.Mobile.Droid
{
    /// <summary>
    /// Picking from a paper list runs the steps User, Picking List (JC), Item, Location, then waits
    /// for the Scan button.
    /// </summary>
    public class PickingListScanFragment : BaseScanFragment
    {
        TextView _textViewInventoryItemId;
        TextView _textViewJobCostId;
        TextView _textViewInventoryLocationId;
        Button _buttonScan;

        ApiRestService _apiRestService;

        // Picking list sequence for items passed to the Api Call.
        int _inventoryItemId;
        string _barcodeId;
        int _jobCostId;
        int _inventoryLocationId;
        string _inventoryLocationReason;

        public PickingListScanFragment()
        { }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Sets an instance to the API Helper for the methods.
            _apiRestService = new ApiRestService();

            // Index 0 is the user scan, 1 the picking list, 2 the item and 3 the location.
            ScanSequenceIndex = 0;
            // Sets the scanner to the first method in the sequence
            ScanSequence = new List<Action<string>>
            {
                ScanUser,
                ScanJobCost,
                ScanInventoryItem,
                ScanInventoryLocation
            };
        }

        // Sets up the view for this screen 
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Set the UI to be used here.
            var view = inflater.Inflate(Resource.Layout.Fragment_PickingListScan, container, false);

            // Views must be assigned before ResetScan below, which writes to them.
            _buttonCancel = view.FindViewById<Button>(Resource.Id.button_cancel);
            _textViewJobCostId = view.FindViewById<TextView>(Resource.Id.textview_jobcostid);
            _buttonScan = view.FindViewById<Button>(Resource.Id.button_scan);
            _textViewInventoryItemId = view.FindViewById<TextView>(Resource.Id.textview_inventoryitemid);
            _textViewInventoryLocationId = view.FindViewById<TextView>(Resource.Id.textview_inventorylocationid);
            _textViewError = view.FindViewById<TextView>(Resource.Id.textview_error);
            _textViewInstruction = view.FindViewById<TextView>(Resource.Id.textview_instruction);

            _buttonScan.Click += ButtonScan_Click;
            _buttonCancel.Click += ButtonCancel_Click;

            ResetScan();

            return view;
        }

        // If the cancel button is selected perform these instructions.
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Stop(); // stop the barcode scan receiver
            ScanSequenceIndex = 0; // reset the scan sequence
            ResetScan(); // Resets the screen fields to their default values
            ClearError(); // Removes any errors in the field that need to be cleared before scanning continues
            Start(); // Starts the barcode scan receiver again from the beginning of the sequence
        }

        // If the scan button is pressed perform these methods
        private async void ButtonScan_Click(object sender, EventArgs e)
        {
            // Display some visual feedback to let the user know there is some activity occuring
            AndHUD.Shared.Show(Activity, "Scan In", -1, MaskType.Black);
            // Call the PickingListScanAsync method that is part of the API Helper class using the scanned variables.
            var response = await _apiRestService.PickingListScanAsync(new PickingListScanRequestViewModel
            {
                OperatorId = _operatorId,
                InventoryItemId = _inventoryItemId,
                BarcodeId = _barcodeId,
                InventoryLocationId = _inventoryLocationId,
                JobCostId = _jobCostId,
                InventoryLocationReason = _inventoryLocationReason
            });
            // Cancel the overlay that is covering the applictions. This is used as a way to ensure users aren't able to do anything while the API call is running.
            AndHUD.Shared.Dismiss();
            // If the call is a sucess perform this method.
            if (response.Status == ResponseStatus.Ok)
            {
                PlaySoundService.PlaySystemSuccessSound();
                Toast.MakeText(Activity, "Picking List Scan Successful", ToastLength.Short).Show();
            }
            // If the call fails you're going to want some type of errors that will alert the user.
            else
            {
                // Sound on the error side.
                PlaySoundService.PlaySystemErrorSound();
                AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                dialog.SetTitle("Picking List Scan Failed");
                dialog.SetMessage(response.ErrorResponse[0].Message + "\n\nPlease try again");
                dialog.SetPositiveButton("OK", (senderAlert, args) => { });
                dialog.Create().Show();
            }

            // The flow starts again at the user scan whether the call succeeded or failed.
            ScanSequenceIndex = 0;
            ResetScan();
            Start();
        }

        // This method sets the default look of the screen and fields.
        private void ResetScan()
        {
            // The item id and barcode are cleared because an item label sets only one of them, and
            // the reason because a location without "#" never overwrites it.
            ScanSequenceIndex = 0;
            _inventoryItemId = 0;
            _barcodeId = null;

            _textViewInstruction.Text = "Scan User";
            _textViewInventoryItemId.Text = $"- Inventory Id -";
            _textViewInventoryLocationId.Text = $"- Location Id -";
            _textViewJobCostId.Text = $"- Picking List Id -";
            _buttonScan.Visibility = ViewStates.Gone;
            _buttonCancel.Enabled = false;

            _postUserInstructionText = "Scan Picking List...";
            _inventoryLocationReason = string.Empty;
        }

        // Converts the barcode to an integer value 
        private void ScanJobCost(string scanData)
        {
            string errorText = null;
            string messageText = null;
            // Check that the scanned text starts with the picking list prefix and contains a value
            // The scan data is converted to an int variable and the type text and characters that are not part of the number are removed so that the API can
            // add it to the database's jobcost field
            if (scanData.StartsWith("JC") && scanData.Length > 2 && int.TryParse(scanData.Replace("JC", string.Empty).Trim(), out _jobCostId))
            {
                // The display text is a string because it is shown on the screen.
                messageText = scanData.Replace("JC", "Picking List Id: ");
            }
            else  // If this condition is not met it will return this error message as to the criteria.
            {
                errorText = "Not a valid Picking List Id.";
            }

            // Switch to the main thread (UI Thread)
            Activity.RunOnUiThread(() =>
            {
                ClearError(); // Remove errors from the UI.

                if (errorText != null) // If a user does not scan a properly coded barcode/ Qrcode it will return an error.
                {
                    SetError(errorText);
                    // Index 1 repeats the picking list scan.
                    ScanSequenceIndex = 1; // Return to the picking list scan step.
                    return;
                }

                _textViewJobCostId.Text = messageText; // Set the Jobcost UI text field to display the scan details. 
                _textViewInstruction.Text = "Scan Inventory Item"; // Set the instructions to scan for the inventory item.
            });
        }

        // Convert the scanned item data to an integer value
        private void ScanInventoryItem(string scanData)
        {
            string errorText = null;
            string messageText = null;
            // Inventory item barcodes start with II
            // Convert it to a int value removing the leading characters.
            if (scanData.StartsWith("II") && scanData.Length > 2 && int.TryParse(scanData.Replace("II", string.Empty).Trim(), out _inventoryItemId))
            {
                messageText = scanData.Replace("II", "Inventory Item Id: ");
            }
            else if (scanData.StartsWith("IG") && scanData.Length > 2)
            {
                messageText = scanData.Replace("IG", "Inventory Item Id: ");
                _barcodeId = scanData.Substring(2).Trim();
            }
            else // If it doesn't meet a condition returns an error message.
            {
                errorText = "Not a valid Inventory Item Id.";
            }
            // Return to the UI thread to update the user.
            Activity.RunOnUiThread(() =>
            {
                ClearError(); // Clear out any existing errors.

                if (errorText != null) // if there is an error return the user to the proper field criteria sheets.
                {
                    SetError(errorText);
                    // Index 2 repeats the item scan.
                    ScanSequenceIndex = 2;
                    return;
                }

                _buttonCancel.Enabled = true; // Enable the cancel button.
                _textViewInventoryItemId.Text = messageText; // This is putting your scanned item up here.
                _textViewInstruction.Text = "Scan Location"; // Instructions to get scan the item and location

            });
        }

        // Convert Inventory Location Id to an integer value
        private void ScanInventoryLocation(string scanData)
        {
            string errorText = null;
            string messageText = null;

            // Inventory location barcodes start with IL
            // The text after a # is the location reason
            var data = scanData.Split("#".ToCharArray());
            if (scanData.StartsWith("IL") && scanData.Length > 2 && int.TryParse(data[0].Replace("IL", string.Empty).Trim(), out _inventoryLocationId))
            {
                messageText = scanData.Replace("IL", "Inventory Location Id: ");
                if (data.Length > 1)
                {
                    _inventoryLocationReason = data[1].Trim();
                }

            }
            else // if they don't scan a valid location barcode it lets you know it's not valid.
            {
                errorText = "Not a valid Inventory Location Id.";
            }

            Activity.RunOnUiThread(() =>
            {
                ClearError(); // clears any erros on the screen

                if (errorText != null) // If there is an error we need to provide a message and guide them back.
                {
                    SetError(errorText);
                    // Index 3 repeats the location scan.
                    ScanSequenceIndex = 3;
                    return;
                }

                _textViewInventoryLocationId.Text = messageText; // display the final scanned info
                _textViewInstruction.Text = "Confirm Scan if data is correct";
                _buttonScan.Visibility = ViewStates.Visible; // If it is successful it will allow them to finalize the scan.
                // The reader is stopped so that no further scans change the values before they are
                // confirmed. Start is called again after the send or on cancel.
                Stop(); // stops the scanner's reader.
            });
        }
    }
}
