using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using Microsoft.Maui.Storage;
using Dalberen.Core.Enums;
using Dalberen.Core.Models;
using Dalberen.Core.Services;
using Dalberen.Core.ViewModels.Scanner;
using Dalberen.Mobile.Droid.Services;
using System;
using System.Collections.Generic;

namespace Dalberen.Mobile.Droid
{
    /// <summary>
    /// Same flow as the paper list screen, but the job cost id comes from the picking list chosen
    /// in the list, so the steps are User, Item, Location.
    /// </summary>
    public class PickingListWithIdScanFragment : BaseScanFragment
    {
        TextView _textViewInventoryItemId;
        TextView _textViewInventoryLocationId;
        Button _buttonScan;

        ApiRestService _apiRestService;

        PickingListResponseViewModel _viewModel;

        // Picking list sequence for items passed to the Api Call.
        int _inventoryItemId;
        string _barcodeId;
        /// <summary>
        /// Set once in the constructor and never scanned, so it stays fixed for this fragment's
        /// whole life.
        /// </summary>
        int _jobCostId; 
        int _inventoryLocationId;
        string _inventoryLocationReason;

        // Takes the picking list selected from the list of active picking lists.
        public PickingListWithIdScanFragment(PickingListResponseViewModel viewModel)
        {
            _viewModel = viewModel;
            _jobCostId = _viewModel.JobCostId;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Calls the API Helper
            _apiRestService = new ApiRestService();

            // Index 0 is the user scan, 1 the item and 2 the location.
            ScanSequenceIndex = 0;
            // Sets ScanSequence to the Method 
            ScanSequence = new List<Action<string>>
            {
                ScanUser,
                ScanInventoryItem,
                ScanInventoryLocation
            };
        }

        // Sets the visual controls
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment_PickingListWithIdScan, container, false);

            _buttonCancel = view.FindViewById<Button>(Resource.Id.button_cancel);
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

        // Sets the cancel button to perform these actions
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Stop();
            ScanSequenceIndex = 0;
            ResetScan();
            ClearError();
            Start();
        }

        // Sets the scan button to perform these actions
        private async void ButtonScan_Click(object sender, EventArgs e)
        {
            AndHUD.Shared.Show(Activity, "Scan In", -1, MaskType.Black);
            var response = await _apiRestService.PickingListScanAsync(new PickingListScanRequestViewModel
            {
                OperatorId = _operatorId,
                InventoryItemId = _inventoryItemId,
                BarcodeId = _barcodeId,
                InventoryLocationId = _inventoryLocationId,
                JobCostId = _jobCostId,
                InventoryLocationReason = _inventoryLocationReason
            });

            AndHUD.Shared.Dismiss();

            if (response.Status == ResponseStatus.Ok)
            {
                PlaySoundService.PlaySystemSuccessSound();
                Toast.MakeText(Activity, "Picking List Scan Successful", ToastLength.Short).Show();
            }
            else
            {
                PlaySoundService.PlaySystemErrorSound();
                AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                dialog.SetTitle("Picking List Scan Failed");
                dialog.SetMessage(response.ErrorResponse[0].Message + "\n\nPlease try again");
                dialog.SetPositiveButton("OK", (senderAlert, args) => { });
                dialog.Create().Show();
            }

            // Only the user, item and location steps run again. The job cost id is kept.
            ScanSequenceIndex = 0;
            ResetScan();
            Start();
        }

        // Sets fields to their default value and resets the scan sequence index
        private void ResetScan()
        {
            // The job cost id is kept. The item id and barcode are cleared because an item label
            // sets only one of them, and the reason so a location scanned without "#" sends an
            // empty reason.
            ScanSequenceIndex = 0;
            _inventoryItemId = 0;
            _barcodeId = null;

            _textViewInstruction.Text = "Scan User";
            _textViewInventoryItemId.Text = $"- Inventory Id -";
            _textViewInventoryLocationId.Text = $"- Location Id -";
            _buttonScan.Visibility = ViewStates.Gone;
            _buttonCancel.Enabled = false;

            _postUserInstructionText = "Scan Inventory Item...";
            _inventoryLocationReason = string.Empty;
        }

        // Convert scanned Inventory Id to an integer value. Check the scanned data is appropriate
        private void ScanInventoryItem(string scanData)
        {
            string errorText = null;
            string messageText = null;

            if (scanData.StartsWith("II") && scanData.Length > 2 && int.TryParse(scanData.Replace("II", string.Empty).Trim(), out _inventoryItemId))
            {
                messageText = scanData.Replace("II", "Inventory Item Id: ");
            }
            else if (scanData.StartsWith("IG") && scanData.Length > 2)
            {
                messageText = scanData.Replace("IG", "Inventory Item Id: ");
                _barcodeId = scanData.Substring(2).Trim();
            }
            else
            {
                errorText = "Not a valid Inventory Item Id.";
            }

            Activity.RunOnUiThread(() =>
            {
                ClearError();

                if (errorText != null)
                {
                    SetError(errorText);
                    // Index 1 is the item step in this sequence, so the item is scanned again.
                    ScanSequenceIndex = 1;
                    return;
                }

                _buttonCancel.Enabled = true;
                _textViewInventoryItemId.Text = messageText;
                _textViewInstruction.Text = "Scan Location";
            });
        }

        // Convert Inventory Location Id to an integer value
        private void ScanInventoryLocation(string scanData)
        {
            string errorText = null;
            string messageText = null;

            // For "IL7#Returned" the location id is 7 and the reason is "Returned". A
            // non-numeric id is refused.
            var data = scanData.Split("#".ToCharArray());
            if (scanData.StartsWith("IL") && scanData.Length > 2 && int.TryParse(data[0].Replace("IL", string.Empty).Trim(), out _inventoryLocationId))
            {
                messageText = scanData.Replace("IL", "Inventory Location Id: ");
                if (data.Length > 1)
                {
                    _inventoryLocationReason = data[1].Trim();
                }
                    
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
                    // Index 2 here is the location step, so the location is scanned again.
                    ScanSequenceIndex = 2;
                    return;
                }

                _textViewInventoryLocationId.Text = messageText;
                _textViewInstruction.Text = "Confirm Scan if data is correct";
                _buttonScan.Visibility = ViewStates.Visible;
                // The reader stays off until Scan or Cancel calls Start, which holds the values
                // shown for confirmation.
                Stop();
            });
        }
    }
}
