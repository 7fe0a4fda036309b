namespace Dalberen.Core.Enums
{
    /// <summary>
    /// Names the kind of an inventory location (IInventoryLocation). Its members are defined by the backend; none is named here.
    /// </summary>
    public enum InventoryLocationType
    {
    }
}
