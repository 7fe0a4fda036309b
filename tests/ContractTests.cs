/*
 * Fails if any two ExceptionStatus members share a numeric value, since Distinct compares values.
 */
using Dalberen.Core.Enums;
using Xunit;

namespace Dalberen.Tests;

public class ContractTests
{
    [Fact]
    public void Each_exception_status_keeps_a_value_of_its_own()
    {
        var statuses = Enum.GetValues<ExceptionStatus>();

        Assert.Equal(statuses.Length, statuses.Distinct().Count());
    }
}
