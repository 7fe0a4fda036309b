namespace Dalberen.Core.Interfaces
{
}
