/*
 * Shows the picking list in a RecyclerView. Each row is inflated from the PickingListRow layout,
 * its holder looks up the three text views once, and binding copies the entry at that position
 * into them. A tap on a row reaches ItemClick through the holder's callback, carrying the row's
 * current position. Setting Items redraws nothing by itself; rows change only when the adapter is
 * notified.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Dalberen.Core.ViewModels.Scanner;

namespace Dalberen.Mobile.Droid.Fragments;

/// <summary>
/// One row a picking list (job cost id, job id, description); ItemClick gives the tapped row's
/// position in Items.
/// </summary>
public class PickingListAdaptor : RecyclerView.Adapter
{
    public List<PickingListResponseViewModel> Items { get; set; } = new List<PickingListResponseViewModel>();

    public event EventHandler<int>? ItemClick;

    public override int ItemCount => Items.Count;

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PickingListRow, parent, false);
        // The lambda reads ItemClick when the row is tapped, so handlers added after the row was
        // created are still called.
        return new PickingListViewHolder(itemView, position => ItemClick?.Invoke(this, position));
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        var row = (PickingListViewHolder)holder;
        var item = Items[position];
        row.JobCostId.Text = item.JobCostId.ToString();
        row.JobId.Text = item.JobId.ToString();
        row.Description.Text = item.Description;
    }

    private class PickingListViewHolder : RecyclerView.ViewHolder
    {
        public PickingListViewHolder(View itemView, Action<int> click) : base(itemView)
        {
            JobCostId = itemView.FindViewById<TextView>(Resource.Id.textview_row_jobcostid);
            JobId = itemView.FindViewById<TextView>(Resource.Id.textview_row_jobid);
            Description = itemView.FindViewById<TextView>(Resource.Id.textview_row_description);
            // LayoutPosition is read at tap time, so a holder reused for another row reports that
            // row.
            itemView.Click += (sender, e) => click(LayoutPosition);
        }

        public TextView JobCostId { get; }
        public TextView JobId { get; }
        public TextView Description { get; }
    }
}
