/*
 * Empty AndroidX fragment base that the scanning fragments derive from.
 */
using Android.OS;
using Android.Views;

using AndroidX.Fragment.App;

namespace Dalberen.Mobile.Droid;

public class BaseFragment : Fragment
{
}
