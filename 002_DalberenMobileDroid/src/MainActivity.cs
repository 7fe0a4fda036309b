using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Dalberen.Mobile.Droid;

/// <summary>
/// The app's one activity: a container that shows one screen (fragment) at a time, starting with
/// HomeFragment.
/// </summary>
[Activity(Label = "Dalberen", MainLauncher = true)]
public class MainActivity : AppCompatActivity
{
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        SetContentView(Resource.Layout.Activity_Main);
        ReplaceFragment(new HomeFragment(), false);
    }

    /// <summary>
    /// Shows the fragment in the container; with addToBackStack, back returns to the screen it
    /// replaced.
    /// </summary>
    public void ReplaceFragment(Fragment fragment, bool addToBackStack)
    {
        var transaction = SupportFragmentManager.BeginTransaction().Replace(Resource.Id.fragment_container, fragment);
        if (addToBackStack)
        {
            transaction.AddToBackStack(null);
        }
        transaction.Commit();
    }
}
