/*
 * Serves as the main menu screen: it shows which server is selected and sends each button to its
 * own screen. On every resume, DisplayServer reads the saved selection from SecureStorage and
 * writes its name into _textViewServer. Each click handler asks the host MainActivity to replace
 * this fragment with a new instance of the chosen screen.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Microsoft.Maui.Storage;
using Dalberen.Core.ViewModels.Scanner;
using System;

namespace Dalberen.Mobile.Droid
{
    public class HomeFragment : BaseFragment
    {
        private Button _buttonScanIn;
        private Button _buttonBatchScanIn;
        private Button _buttonAddInventory;
        private Button _button_pickinglist;
        private Button _button_picklinglistfrompaper;
        private TextView _textViewServer;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Each button is wired to one handler that opens a different screen. The server label is
        /// not set here; OnResume fills it.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment_Home, container, false);

            _textViewServer = view.FindViewById<TextView>(Resource.Id.textview_server);
            _buttonScanIn = view.FindViewById<Button>(Resource.Id.button_scan_sotrage);
            _buttonBatchScanIn = view.FindViewById<Button>(Resource.Id.button_batch_scanin);
            _buttonAddInventory = view.FindViewById<Button>(Resource.Id.button_add_inventory);
            _button_pickinglist = view.FindViewById<Button>(Resource.Id.button_pickinglist);
            _button_picklinglistfrompaper = view.FindViewById<Button>(Resource.Id.button_picklinglistfrompaper);

            _buttonScanIn.Click += ButtonScanIn_Click;
            _buttonBatchScanIn.Click += ButtonBatchScanIn_Click;
            _buttonAddInventory.Click += ButtonAddInventory_Click;
            _button_pickinglist.Click += ButtonPickingList_Click;
            _button_picklinglistfrompaper.Click += ButtonPickingFromPaperList_Click;

            return view;
        }

        /// <summary>
        /// The label is refreshed on each resume, so a selection changed on another screen shows
        /// when the user comes back.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            DisplayServer();
        }

        /// <summary>
        /// Because this method is async void, its errors cannot reach the caller. The catch below
        /// swallows any failure to read storage and leaves the label unchanged.
        /// </summary>
        private async void DisplayServer()
        {
            try
            {
                var serverString = await SecureStorage.GetAsync("serverSelection");

                // "0" shows Test and "1" shows Live. Any other value, including null when nothing
                // was saved under the key, shows the warning text.
                switch (serverString)
                {
                    case "0": //Test  
                        _textViewServer.Text = "Test";
                        break;
                    case "1": //Live
                        _textViewServer.Text = "Live";
                        break;
                    default: //Don't use - debug
                        _textViewServer.Text = "Server Error Do Not Use";
                        break;
                }

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Each handler casts the host to MainActivity, so this fragment must be hosted by that
        /// activity. A fresh fragment is created on every click.
        /// </summary>
        private void ButtonScanIn_Click(object sender, EventArgs e)
        {
            ((MainActivity)Activity).ReplaceFragment(new ScanInFragment(), true);
        }

        private void ButtonBatchScanIn_Click(object sender, EventArgs e)
        {
            ((MainActivity)Activity).ReplaceFragment(new BatchScanInFragment(), true);
        }

        private void ButtonAddInventory_Click(object sender, EventArgs e)
        {
            ((MainActivity)Activity).ReplaceFragment(new AddInventoryFromProductFragment(), true);
        }

        // When this button is selected it will take the user to the PickingListFragment
        private void ButtonPickingList_Click(object sender, EventArgs e)
        {
            ((MainActivity)Activity).ReplaceFragment(new PickingListFragment(), true);
        }
        private void ButtonPickingFromPaperList_Click(object sender, EventArgs e)
        {
            ((MainActivity)Activity).ReplaceFragment(new PickingListScanFragment(), true);
        }
    }
}
