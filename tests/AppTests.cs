/*
 * Drives the app end to end: each test starts it with a serverSelection argument, taps buttons by
 * view id, feeds barcode scans, and asserts on the screen text each action returns. Tests that
 * call the server first open a TestServer, so every one starts from the same seeded data. Each
 * flow opens with the user scan and then takes one scan per step, in the order the instruction
 * asks. A scan that does not fit the current step shows an error and leaves the flow on that step.
 */
using AndroidStandIn;
using Dalberen.Mobile.Droid;
using Dalberen.Mobile.Droid.Services;
using Xunit;

namespace Dalberen.Tests;

/// <summary>
/// Each test starts the app's launcher activity on the stand-in device and drives it as the
/// operator does, reading the screen it shows.
/// </summary>
public class AppTests
{
    /// <summary>
    /// The tests use this value only as a scan that the user step accepts and that later steps
    /// reject.
    /// </summary>
    private const string User = "U3f2504e0-4f89-11d3-9a0c-0305e82c3301";

    /// <summary>
    /// Passing the app's assembly lets Device find its launcher activity; the args set the server
    /// chosen at startup, and with none the home screen reports a server error.
    /// </summary>
    private static Device Start(params string[] args) => Device.Start(typeof(MainActivity).Assembly, args);

    /// <summary>
    /// Builds one line of the screen dump, e.g. View("textview_server", "Test") gives
    /// textview_server TextView "Test"; Contains lets that line sit anywhere in the dump.
    /// </summary>
    private static string View(string id, string text) => $"{id} TextView \"{text}\"";

    [Fact]
    public void Home_shows_the_selected_server()
    {
        // Selection 0 is shown as Test and 1 as Live.
        Assert.Contains(View("textview_server", "Test"), Start("serverSelection=0").Screen());
        Assert.Contains(View("textview_server", "Live"), Start("serverSelection=1").Screen());
        Assert.Contains(View("textview_server", "Server Error Do Not Use"), Start().Screen());
    }

    [Fact]
    public void Scan_in_moves_an_item_and_stops_scanning_until_confirmed()
    {
        using var server = new TestServer();
        var device = Start("serverSelection=0");
        device.Tap("button_scan_sotrage");
        device.Scan(User);
        // Each Scan returns the screen after that scan; an II scan fills the item id, here 2.
        Assert.Contains(View("TextViewInventoryItemId", "Inventory Item Id: 2"), device.Scan("II2"));
        // The text after # does not stop location 3 from being accepted, and the flow moves on to
        // confirmation.
        var confirm = device.Scan("IL3#restock");

        Assert.Contains("ButtonScan Button \"Scan In\"\n", confirm);
        // While the confirm button waits, Device refuses any further scan by throwing.
        Assert.Throws<InvalidOperationException>(() => device.Scan("II1"));
        // Confirming sends the request; on success the flow returns to the user step for the next
        // item.
        var done = device.Tap("ButtonScan");
        Assert.Contains("Toast: Scan In Successful", done);
        Assert.Contains("Sound: Notification", done);
        Assert.Contains(View("TextViewInstruction", "Scan User"), done);

        device.Scan(User);
        // An IG scan is taken as a barcode, and an unknown one passes the scan steps; it fails
        // only when the server answers.
        Assert.Contains(View("TextViewInventoryItemId", "Inventory Item Id: NOPE"), device.Scan("IGNOPE"));
        device.Scan("IL3");
        // The failure dialog carries the server's own message.
        Assert.Contains("Dialog: Scan In Failed\n  Barcode NOPE not found", device.Tap("ButtonScan"));
    }

    [Fact]
    public void Batch_scan_in_counts_each_item_once_and_sends_them_all()
    {
        using var server = new TestServer();
        var device = Start("serverSelection=0");
        device.Tap("button_batch_scanin");
        device.Scan(User);
        // In batch mode the location comes straight after the user, before any items.
        Assert.Contains(View("textview_error", "Not a valid Inventory Location Id."), device.Scan("ILx"));
        device.Scan("IL2");
        Assert.Contains(View("textview_error", "Not a valid Inventory Item Id."), device.Scan("IIx"));
        // Only accepted item scans add to the count; the rejected IIx left it at zero.
        Assert.Contains(View("textview_itemcount", "Items scanned: 1"), device.Scan("II1"));
        var screen = device.Scan("IGA102");

        Assert.Contains(View("textview_itemcount", "Items scanned: 2"), screen);
        // Rows are numbered from 0, so row 1 is the second item, shown by its barcode.
        Assert.Contains("  row 1: Barcode: A102", screen);
        Assert.Contains("Toast: Scan In Successful — 2 item(s) processed.", device.Tap("button_scanin"));
    }

    [Fact]
    public void Add_inventory_creates_an_item_once_per_barcode()
    {
        using var server = new TestServer();
        var device = Start("serverSelection=0");
        device.Tap("button_add_inventory");
        // Repeats the whole add flow, so the second call reuses the barcode that the first call
        // created on the same server.
        string AddB200()
        {
            device.Scan(User);
            device.Scan("PD2");
            device.Scan("IG-B200");
            device.Scan("IL1");
            return device.Tap("buttonAddInventoryFromProductScan");
        }

        Assert.Contains("Toast: Add Inventory Successful", AddB200());
        var refused = AddB200();
        Assert.Contains("Dialog: Add Inventory Failed\n  Barcode B200 is already in use", refused);
        Assert.Contains("Sound: Alarm", refused);
    }

    [Fact]
    public void Picking_list_shows_the_open_job_costs_and_drops_a_picked_one()
    {
        using var server = new TestServer();
        var device = Start("serverSelection=0");
        // Each row shows id, job number and description; the list is loaded from the server when
        // the screen opens.
        var list = device.Tap("button_pickinglist");
        Assert.Contains("  row 0: 1 | 501 | Boiler for job 501", list);

        // Opening row 0 starts a scan flow for that job cost.
        device.Item(0);
        device.Scan(User);
        device.Scan("II3");
        device.Scan("IL3");
        Assert.Contains("Toast: Picking List Scan Successful", device.Tap("button_scan"));
        // Going back reloads the list, so the picked job cost drops out and the next one moves up
        // to row 0.
        var reloaded = device.Back();
        Assert.Contains("== PickingListFragment ==", reloaded);
        Assert.Contains("  row 0: 2 | 502 | Radiator for job 502", reloaded);
        Assert.DoesNotContain("Boiler for job 501", reloaded);

        device.Item(0);
        device.Scan(User);
        device.Scan("IGA101");
        // Here the item was given by barcode, and an item scan at the location step is rejected.
        Assert.Contains(View("textview_error", "Not a valid Inventory Location Id."), device.Scan("II3"));
        device.Scan("IL3");
        Assert.Contains("Toast: Picking List Scan Successful", device.Tap("button_scan"));
        Assert.DoesNotContain("Radiator for job 502", device.Back());
    }

    [Fact]
    public void Picking_from_a_paper_list_links_the_item_to_the_scanned_job_cost()
    {
        using var server = new TestServer();
        var device = Start("serverSelection=0");
        device.Tap("button_picklinglistfrompaper");
        device.Scan(User);
        // On the paper flow the job cost id is scanned right after the user, before the item.
        Assert.Contains(View("textview_jobcostid", "Picking List Id: 2"), device.Scan("JC2"));
        device.Scan("II2");
        device.Scan("IL3");
        Assert.Contains("Toast: Picking List Scan Successful", device.Tap("button_scan"));
        device.Scan(User);
        device.Scan("JC3");
        device.Scan("IGNOPE");
        device.Scan("IL3");
        Assert.Contains("Dialog: Picking List Scan Failed\n  Barcode NOPE not found", device.Tap("button_scan"));

        // Dismisses the failure dialog and leaves the flow; the picking list then no longer shows
        // job 502, whose job cost was scanned before the first successful pick.
        device.Press("OK");
        device.Back();
        Assert.DoesNotContain("Radiator for job 502", device.Tap("button_pickinglist"));
    }

    [Fact]
    public async Task Dialog_service_answers_with_the_operators_choice()
    {
        var device = Start("serverSelection=0");
        var context = Android.App.Application.Context;
        var answers = new List<string>();

        DialogService.ShowYesNoChoice(context, "Move?", "Move the item?", () => answers.Add("yes"), () => answers.Add("no"));
        // While a modal dialog is open, Device refuses to navigate back.
        Assert.Throws<InvalidOperationException>(() => device.Back());
        device.Press("No");
        DialogService.ShowChoiceDialog(context, "Where?", new[] { "Aisle 1", "Dispatch" }, i => answers.Add("choice " + i));
        device.Choose(1);
        // Closing the async choice dialog without a pick completes its task with -1.
        var closed = DialogService.ShowChoiceDialogAsync(context, "Where?", new[] { "Aisle 1" });
        device.Press("Close");
        DialogService.ShowDatePickerDialog(context, new DateTime(2026, 12, 14), d => answers.Add($"{d:yyyy-MM-dd}"), new DateTime(2026, 12, 1), new DateTime(2026, 12, 31));
        // A date outside the dialog's minimum and maximum is refused, and the callback is not
        // called.
        Assert.Throws<InvalidOperationException>(() => device.Date(new DateTime(2027, 1, 1)));
        device.Date(new DateTime(2026, 12, 31));
        DialogService.ShowMessage(context, "Saved", "Saved.", () => answers.Add("ok"));
        device.Press("OK");

        Assert.True(closed.IsCompleted);
        Assert.Equal(-1, await closed);
        // Each dialog callback runs once, in the order the dialogs were answered; the yes callback
        // never runs.
        Assert.Equal(new[] { "no", "choice 1", "2026-12-31", "ok" }, answers);
    }

    [Fact]
    public void A_bad_scan_shows_its_error_and_the_same_step_is_scanned_again()
    {
        // The same confirm instruction is shown at the end of all three flows tested here.
        const string Confirm = "Confirm Scan if data is correct";
        var device = Start("serverSelection=0");
        device.Tap("button_scan_sotrage");
        // An item scan at the user step is rejected, and the flow waits for the user again.
        Assert.Contains(View("TextViewError", "Invalid User scan"), device.Scan("II2"));
        Assert.Contains(View("TextViewInstruction", "Scan Item..."), device.Scan(User));
        // A user scan at the item step counts as an invalid item id.
        Assert.Contains(View("TextViewError", "Not a valid Inventory Item Id."), device.Scan(User));
        Assert.Contains(View("TextViewError", "Not a valid Inventory Item Id."), device.Scan("IIx"));
        device.Scan("II2");
        // An item scan is rejected where a location is expected.
        Assert.Contains(View("TextViewError", "Not a valid Inventory Location Id."), device.Scan("II3"));
        Assert.Contains(View("TextViewError", "Not a valid Inventory Location Id."), device.Scan("ILx"));
        Assert.Contains(View("TextViewInstruction", Confirm), device.Scan("IL3"));

        device.Back();
        device.Tap("button_add_inventory");
        device.Scan(User);
        Assert.Contains(View("textViewAddInventoryFromProductError", "Not a valid Product Id."), device.Scan("PDx"));
        device.Scan("PD2");
        // A product scan at the barcode step is rejected.
        Assert.Contains(View("textViewAddInventoryFromProductError", "Not a valid Barcode Id."), device.Scan("PD2"));
        device.Scan("IG-B1");
        Assert.Contains(View("textViewAddInventoryFromProductError", "Not a valid Inventory Location Id."), device.Scan("ILx"));
        Assert.Contains(View("textViewAddInventoryFromProductScanInstruction", Confirm), device.Scan("IL1"));

        device.Back();
        device.Tap("button_picklinglistfrompaper");
        device.Scan(User);
        Assert.Contains(View("textview_error", "Not a valid Picking List Id."), device.Scan("JCx"));
        device.Scan("JC1");
        // A location scan is rejected where the item is expected.
        Assert.Contains(View("textview_error", "Not a valid Inventory Item Id."), device.Scan("IL1"));
        device.Scan("II2");
        Assert.Contains(View("textview_error", "Not a valid Inventory Location Id."), device.Scan("ILx"));
        Assert.Contains(View("textview_instruction", Confirm), device.Scan("IL3"));
    }

    [Fact]
    public void Cancel_starts_the_scan_again_from_the_user()
    {
        var device = Start("serverSelection=0");
        device.Tap("button_batch_scanin");
        device.Scan(User);
        device.Scan("IL2");
        device.Scan("II1");
        // Cancel clears the count and the rows, disables itself, and sends the flow back to the
        // user step, so the next user scan asks for a location.
        var reset = device.Tap("button_cancel");

        Assert.Contains(View("textview_itemcount", "Items scanned: 0"), reset);
        Assert.Contains("button_cancel Button \"Cancel\" (disabled)", reset);
        Assert.DoesNotContain("row 0", reset);
        Assert.Contains(View("textview_instruction", "Scan Location..."), device.Scan(User));
    }

    [Fact]
    public void The_live_server_out_of_reach_fails_with_its_reason()
    {
        // No TestServer runs, and the live server is unreachable, so sending fails with the
        // connection reason and the alarm sound.
        var device = Start("serverSelection=1");
        device.Tap("button_scan_sotrage");
        device.Scan(User);
        device.Scan("II2");
        device.Scan("IL3");
        var failed = device.Tap("ButtonScan");

        Assert.Contains("Dialog: Scan In Failed\n  The server could not be reached", failed);
        Assert.Contains("Sound: Alarm", failed);
    }

    [Fact]
    public void An_invalid_server_selection_is_shown_on_each_scan_screen()
    {
        // Selection 2 is neither test nor live; each scan screen reports it in a dialog when
        // opened.
        var device = Start("serverSelection=2");

        Assert.Contains("Dialog: Invalid Server Selection", device.Tap("button_scan_sotrage"));
        device.Press("OK");
        device.Back();
        Assert.Contains("Dialog: Invalid Server Selection", device.Tap("button_pickinglist"));
    }
}
