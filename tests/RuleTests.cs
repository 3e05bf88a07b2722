using UnityEngine;
using Xunit;

public class RuleTests
{
    // J20 formats a store's number by its area code; InitConstant fills the codes when it is enabled.
    [Fact]
    public void AreaCodeMatchesTheFirstThreeDigitsOnly()
    {
        new GameObject("InitConstant").AddComponent<InitConstant>();
        Assert.True(InitConstant.AreaCode("02112345678"));
        Assert.True(InitConstant.AreaCode("852"));
        Assert.False(InitConstant.AreaCode("07551234567"));
        Assert.False(InitConstant.AreaCode("02"));
        Assert.False(InitConstant.AreaCode(null));
    }
}
