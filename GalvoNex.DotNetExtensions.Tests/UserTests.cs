#region Using directives

using System;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class UserTests
    {
        [Fact]
        public void WindowsIdentityUserNameIsTheNameWithoutDomain()
        {
            Assert.Equal(Environment.UserName, User.WindowsIdentityUserName);
        }
    }
}
