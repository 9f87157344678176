using System.Management;
using System.Security.Principal;

namespace GalvoNex.DotNetExtensions
{
   /// <summary>
   /// Determine whether the current user has admin rights, and find out who the logged-in user is
   /// </summary>
   public static class User
   {
      static bool m_HasAdminRightsQueried;
      static bool m_HasAdminRights;

      /// <summary>
      /// Determine whether the current user has admin rights
      /// </summary>
      public static bool HasAdminRights
      {
         get
         {
            if (!m_HasAdminRightsQueried)
            {
               // Find out whether the current user has administrative rights
               var identity = WindowsIdentity.GetCurrent();
               var principal = new WindowsPrincipal(identity);
               m_HasAdminRights = principal.IsInRole(WindowsBuiltInRole.Administrator);
               m_HasAdminRightsQueried = true;
            }
            return m_HasAdminRights;
         }
      }

      /// <summary>
      /// Get the user name associated with the WindowsIdentity of the current thread, without the domain.
      /// </summary>
      public static string WindowsIdentityUserName
      {
         get
         {
            using (var windowsIdentity = WindowsIdentity.GetCurrent())
            {
               var name = windowsIdentity?.Name;
               if (name != null)
               {
                  // Trim the domain
                  name = name.Rest(name.IndexOf('\\') + 1);
               }
               return name;
            }
         }
      }

      /// <summary>
      /// Get the user name of the logged-in user.
      /// </summary>
      public static string LoggedInUserName
      {
         get
         {
            string userName = null;
            using (var searcher = new ManagementObjectSearcher(@"SELECT UserName FROM Win32_ComputerSystem"))
            {
               foreach (ManagementObject @object in searcher.Get())
               {
                  userName = (string)(@object["UserName"]);
                  break;
               }
            }
            return userName;
         }
      }
   }
}
