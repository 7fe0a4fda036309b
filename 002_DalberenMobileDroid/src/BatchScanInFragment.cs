/*
 * Collects many item scans under one operator and one inventory location, then sends them together
 * in a single batch scan-in request. The scan sequence built in OnCreate runs user, then location,
 * then item, and the item step keeps the index on itself so every further scan adds another item.
 * Each accepted item goes into _pendingItems and its display text into _pendingItemLabels at the
 * same position, and the list view shows the labels. Pressing Scan In posts the batch and reports
 * the result, then ResetScan empties both lists and scanning restarts from the user step.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using Dalberen.Core.Enums;
using Dalberen.Core.Models;
using Dalberen.Core.Services;
using Dalberen.Core.ViewModels.Scanner;
using Dalberen.Mobile.Droid.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalberen.Mobile.Droid
{
    public class BatchScanInFragment : BaseScanFragment
    {
        private TextView _textViewLocationId;
        private TextView _textViewItemCount;
        private ListView _listViewItems;
        private Button _buttonScanIn;
        private ArrayAdapter<string> _listAdapter;

        /// <summary>
        /// Each entry is added together with its label in _pendingItemLabels, and ResetScan clears
        /// both at once, so the two lists keep the same count and order.
        /// </summary>
        private readonly List<ScanInRequestViewModel> _pendingItems = new List<ScanInRequestViewModel>();
        private readonly List<string> _pendingItemLabels = new List<string>();

        private ApiRestService _apiRestService;

        /// <summary>
        /// Set by the location scan and used for the whole batch; ResetScan puts it back to 0 and
        /// the reason back to an empty string.
        /// </summary>
        int _inventoryLocationId;
        string _inventoryLocationReason;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _apiRestService = new ApiRestService();

            ScanSequenceIndex = 0;
            // The position of each step matters: ScanInventoryLocation and ScanInventoryItem set
            // ScanSequenceIndex to 1 and 2 to repeat their own step.
            ScanSequence = new List<Action<string>>
            {
                ScanUser,
                ScanInventoryLocation,
                ScanInventoryItem
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment_BatchScanIn, container, false);

            _buttonCancel = view.FindViewById<Button>(Resource.Id.button_cancel);
            _buttonScanIn = view.FindViewById<Button>(Resource.Id.button_scanin);
            _textViewLocationId = view.FindViewById<TextView>(Resource.Id.textview_locationid);
            _textViewItemCount = view.FindViewById<TextView>(Resource.Id.textview_itemcount);
            _textViewError = view.FindViewById<TextView>(Resource.Id.textview_error);
            _textViewInstruction = view.FindViewById<TextView>(Resource.Id.textview_instruction);
            _listViewItems = view.FindViewById<ListView>(Resource.Id.listview_items);

            // The adapter is built over _pendingItemLabels, so the list view shows labels only,
            // and every change to that list is followed by NotifyDataSetChanged.
            _listAdapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, _pendingItemLabels);
            _listViewItems.Adapter = _listAdapter;

            _buttonScanIn.Click += ButtonScanIn_Click;
            _buttonCancel.Click += ButtonCancel_Click;

            // ResetScan writes to the views found above, so it must run after them.
            ResetScan();

            return view;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Stop();
            ResetScan();
            ClearError();
            Start();
        }

        /// <summary>
        /// The request takes operator and location from the fragment fields and, for each pending
        /// item, only its item id and barcode. An item scanned as "II15" sends InventoryItemId 15
        /// with a null BarcodeId, and one scanned as "IGAB12" sends 0 with "AB12".
        /// </summary>
        private async void ButtonScanIn_Click(object sender, EventArgs e)
        {
            if (!_pendingItems.Any())
                return;

            // Scanning stops while the request runs, so no item is added that the request would not
            // send; ResetScan clears the lists after the response and Start scans again.
            Stop();
            AndHUD.Shared.Show(Activity, $"Scanning In {_pendingItems.Count} item(s)...", -1, MaskType.Black);

            var viewModel = new BatchScanInRequestViewModel
            {
                OperatorId = _operatorId,
                InventoryLocationId = _inventoryLocationId,
                InventoryLocationReason = _inventoryLocationReason,
                Items = _pendingItems.Select(x => new BatchScanInItemViewModel
                {
                    InventoryItemId = x.InventoryItemId,
                    BarcodeId = x.BarcodeId
                }).ToList()
            };

            var response = await _apiRestService.BatchScanInAsync(viewModel);

            AndHUD.Shared.Dismiss();

            if (response.Status == ResponseStatus.Ok)
            {
                PlaySoundService.PlaySystemSuccessSound();
                // The count is read before ResetScan runs, so it is the number of items just sent.
                Toast.MakeText(Activity, $"Scan In Successful — {_pendingItems.Count} item(s) processed.", ToastLength.Short).Show();
            }
            else
            {
                PlaySoundService.PlaySystemErrorSound();
                var dialog = new AlertDialog.Builder(Activity);
                dialog.SetTitle("Batch Scan In Failed");
                dialog.SetMessage($"{response.ErrorResponse[0].Message}\n\nPlease try again.");
                dialog.SetPositiveButton("OK", (senderAlert, args) => { });
                dialog.Create().Show();
            }

            // Whether the request succeeded or failed, the pending items are dropped and the
            // operator starts again from the user scan.
            ResetScan();
            Start();
        }

        /// <summary>
        /// Returns the screen and state to the first step. The Scan In button stays hidden until an
        /// item is accepted, and Cancel stays disabled until a location is accepted.
        /// </summary>
        private void ResetScan()
        {
            ScanSequenceIndex = 0;
            _inventoryLocationId = 0;
            _inventoryLocationReason = string.Empty;
            _pendingItems.Clear();
            _pendingItemLabels.Clear();

            _textViewInstruction.Text = "Scan User";
            _textViewLocationId.Text = "- Location Id -";
            _textViewItemCount.Text = "Items scanned: 0";
            _buttonScanIn.Visibility = ViewStates.Gone;
            _buttonCancel.Enabled = false;

            _postUserInstructionText = "Scan Location...";
            _listAdapter?.NotifyDataSetChanged();
        }

        /// <summary>
        /// Parsing is done first, and every view change is then posted through RunOnUiThread.
        /// </summary>
        private void ScanInventoryLocation(string scanData)
        {
            string errorText = null;
            string messageText = null;

            // Location barcodes are "IL" plus a number, with an optional "#" and a reason. For
            // "IL42#Damaged" the id is 42 and the reason is "Damaged". A non-numeric id is
            // refused.
            var data = scanData.Split("#".ToCharArray());
            if (scanData.StartsWith("IL") && scanData.Length > 2 && int.TryParse(data[0].Replace("IL", string.Empty).Trim(), out _inventoryLocationId))
            {
                // Only "IL" is replaced, so "IL42#Damaged" is shown as "Location Id: 42#Damaged",
                // with the reason included.
                messageText = scanData.Replace("IL", "Location Id: ");
                // Without a "#", the reason keeps the empty value set by ResetScan.
                if (data.Length > 1)
                    _inventoryLocationReason = data[1].Trim();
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
                    // Index 1 is ScanInventoryLocation in the sequence, so the next scan is read
                    // as a location again.
                    ScanSequenceIndex = 1;
                    return;
                }

                _textViewLocationId.Text = messageText;
                _textViewInstruction.Text = "Scan Item(s) — scan all items then press Scan In All";
                // Cancel becomes usable only once a location is accepted.
                _buttonCancel.Enabled = true;
            });
        }

        /// <summary>
        /// Accepts two label forms: "II" plus a numeric item id, or "IG" plus any barcode text. For
        /// "II15" the id is 15 and the barcode stays null. For "IG AB12" the barcode is "AB12"
        /// after Trim and the id stays 0.
        /// </summary>
        private void ScanInventoryItem(string scanData)
        {
            string errorText = null;
            string itemLabel = null;
            int inventoryItemId = 0;
            string barcodeId = null;

            if (scanData.StartsWith("II") && scanData.Length > 2 && int.TryParse(scanData.Replace("II", string.Empty).Trim(), out inventoryItemId))
            {
                itemLabel = scanData.Replace("II", "Inventory Item Id: ");
            }
            else if (scanData.StartsWith("IG") && scanData.Length > 2)
            {
                barcodeId = scanData.Substring(2).Trim();
                itemLabel = "Barcode: " + barcodeId;
            }
            else
            {
                errorText = "Not a valid Inventory Item Id.";
            }

            // Stay on sequence index 2 to allow scanning multiple items
            ScanSequenceIndex = 2;

            Activity.RunOnUiThread(() =>
            {
                ClearError();

                if (errorText != null)
                {
                    SetError(errorText);
                    return;
                }

                // Each item records the operator, location and reason current at scan time, though
                // the batch request reads those values from the fragment fields.
                _pendingItems.Add(new ScanInRequestViewModel
                {
                    OperatorId = _operatorId,
                    InventoryItemId = inventoryItemId,
                    BarcodeId = barcodeId,
                    InventoryLocationId = _inventoryLocationId,
                    InventoryLocationReason = _inventoryLocationReason
                });

                _pendingItemLabels.Add(itemLabel);
                _listAdapter.NotifyDataSetChanged();
                _textViewItemCount.Text = $"Items scanned: {_pendingItems.Count}";
                // The Scan In button appears with the first accepted item.
                _buttonScanIn.Visibility = ViewStates.Visible;
            });
        }
    }
}
