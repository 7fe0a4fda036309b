/*
 * Declares an empty model class that has no members or behavior.
 */
namespace Dalberen.Mobile.Droid.Models
{
    public class ScanSequence
    {
    }
}
