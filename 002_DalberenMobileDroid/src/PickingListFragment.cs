using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidHUD;
using AndroidX.RecyclerView.Widget;
using Microsoft.Maui.Storage;
using Dalberen.Core.Enums;
using Dalberen.Core.Models;
using Dalberen.Core.Services;
using Dalberen.Core.ViewModels.Scanner;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalberen.Mobile.Droid.Fragments;
using Dalberen.Mobile.Droid.Services;

namespace Dalberen.Mobile.Droid
{
    /// <summary>
    /// Lists the picking lists from the server. Tapping one opens a scan screen that already holds
    /// that list's job cost id.
    /// </summary>
    public class PickingListFragment : BaseFragment
    {
        RecyclerView _recyclerView;
        // Initialize the object that will call our API
        ApiRestService _apiRestService;
        PickingListAdaptor _pickingListAdapter;
        LinearLayoutManager _pickingListLayoutManager;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Set the URL using the selection value retrieved from the Settings Page. If the server selection is not set it will show an error.
            try
            {
                // This blocks the UI thread on the stored value. A missing or non-numeric value
                // throws, the dialog is shown, and the service is still created with whatever
                // server selection it already had.
                var serverSelection = Convert.ToInt32(SecureStorage.GetAsync("serverSelection").Result);
                ApiRestService.SetServerSelection(serverSelection);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Server Selection has failed: " + ex.Message + " - " + ex.StackTrace);

                AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                dialog.SetTitle("Invalid Server Selection");
                dialog.SetMessage("Server selection is invalid or has failed.");
                dialog.SetPositiveButton("OK", (senderAlert, args) => { });
                dialog.Create().Show();

            }
            // This sits outside the try, so the service exists even when the server selection
            // failed.
            _apiRestService = new ApiRestService();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            //Grab the XML reference 
            var view = inflater.Inflate(Resource.Layout.Fragment_PickingList, container, false);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview_pickinglist);
            _pickingListAdapter = new PickingListAdaptor();
            _pickingListAdapter.ItemClick += RecyclerView_ItemClick;
            _recyclerView.SetAdapter(_pickingListAdapter);
            _pickingListLayoutManager = new LinearLayoutManager(Activity);
            _recyclerView.SetLayoutManager(_pickingListLayoutManager);
            return view;
        }
        // Take you to the PickingListWithIdScanFragment page
        private void RecyclerView_ItemClick(object sender, int position)
        {
            // The position comes from the adapter and indexes its current Items. A reload replaces
            // that list.
            var viewModel = _pickingListAdapter.Items[position];
            // Pass the selected picking list to the fragment
            ((MainActivity)Activity).ReplaceFragment(new PickingListWithIdScanFragment(viewModel), true);
        }

        /// <summary>
        /// Reloads on every resume, so the list is fetched again after returning from a scan
        /// screen.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            // We will call an API method here to load the information
            await LoadPickingList();
        }

        public async Task LoadPickingList()
        {
            // Display some tools to let the user know something is happening
            AndHUD.Shared.Show(Activity, "Loading Picking List", -1, MaskType.Black);
            // Add the API call
            var response = await _apiRestService.GetPickingListAsync();
            // Hide the message box
            AndHUD.Shared.Dismiss();
            // We need a simple IF statement to see if the call was a success
            if (response.Status == ResponseStatus.Ok)
            {
                // We need to load our items into the adapter
                _pickingListAdapter.Items = response.Content;
                // We need to let the adapter know there are new items
                _pickingListAdapter.NotifyDataSetChanged();
            }
            else
            {
                // On failure the adapter keeps its previous items.
                PlaySoundService.PlaySystemErrorSound();
                //Create an alert dialog box
                AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                //Set the title
                dialog.SetTitle("Load Picking List Failed");
                //Set the message
                dialog.SetMessage(response.ErrorResponse[0].Message + "\n\nGo back to home and please try again");
                //Create a button
                dialog.SetPositiveButton("OK", (senderAlert, args) =>
                {

                });
                dialog.Create().Show();
            }
        }
    }
}
