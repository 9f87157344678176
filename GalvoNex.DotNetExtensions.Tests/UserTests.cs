/*
 * Compares the User helpers with what the running Windows account reports, so expected values
 * depend on the machine.
 */
#region Using directives

using System;
using System.Security.Principal;
using Xunit;

#endregion

namespace GalvoNex.DotNetExtensions.Tests
{
    public class UserTests
    {
        [Fact]
        public void WindowsIdentityUserNameIsTheNameWithoutDomain()
        {
            // Environment.UserName carries no domain part, so equality shows the domain is
            // dropped.
            Assert.Equal(Environment.UserName, User.WindowsIdentityUserName);
        }


        [Fact]
        public void HasAdminRightsAgreesWithTheCurrentIdentity()
        {
            var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            Assert.Equal(principal.IsInRole(WindowsBuiltInRole.Administrator), User.HasAdminRights);
        }
    }
}
