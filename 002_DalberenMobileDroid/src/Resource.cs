using _Microsoft.Android.Resource.Designer;

namespace Dalberen.Mobile.Droid;

public partial class Resource: ResourceConstant {}
