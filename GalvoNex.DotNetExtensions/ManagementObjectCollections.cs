using System;
using System.Management;

namespace GalvoNex.DotNetExtensions
{
    public static class ManagementObjectCollections
    {
        private static ManagementScope m_ManagementScope = null;
        // Reuse query and searchers for performance
        private static ObjectQuery m_ObjectQuery = null;
        private static ObjectQuery m_DummyQuery = null;
        private static ManagementObjectSearcher m_ManagementObjectSearcher = null;

        // Will release the searcher (if not reused)
        public static ManagementObjectCollection GetMoc(string wmiClass, string condition = null, string propertyList = null)
        {
            // Find existing scope or create a new one and connect to it
            if (m_ManagementScope == null)
            {
                ConnectionOptions connection = new ConnectionOptions();
                connection.Locale = "MS_409";  // always use english 
                m_ManagementScope = new ManagementScope(@"root\cimv2", connection); // root is default namespace, cimv2 class-root
                m_ManagementScope.Connect();
            }

            string itemList = propertyList ?? "*";
            string query = "SELECT " + itemList + " FROM " + wmiClass;
            if (condition.IsVisible()) query = query + " WHERE " + condition;

            // new query object if null
            if (m_ObjectQuery == null)
            {
                m_ObjectQuery = new ObjectQuery();
                m_DummyQuery = new ObjectQuery();
            }
            m_ObjectQuery.QueryString = query;

            // Reuse existing searcher according to https://msdn.microsoft.com/de-de/library/system.management.managementobjectsearcher.query.aspx
            // Should make search faster because class initialization are the largest part of search time.
            if (m_ManagementObjectSearcher == null)
            {
                m_ManagementObjectSearcher = new ManagementObjectSearcher(m_ManagementScope, m_ObjectQuery); ;
            }
            else
            {
                m_ManagementObjectSearcher.Query = m_DummyQuery;
                m_ManagementObjectSearcher.Query = m_ObjectQuery;
            }

            return m_ManagementObjectSearcher.Get();
        }

        public static void CloseManagementScope()
        {
            if (m_ManagementObjectSearcher != null)
            {
                m_ManagementObjectSearcher.Dispose();
                m_ManagementObjectSearcher = null;
            }
            m_ObjectQuery = null;
            m_DummyQuery = null;
            m_ManagementScope = null;
        }

        private static string GetValue(ManagementObjectCollection moc, string property, string propertyThatMustContainTrue = null)
        {
            string value = "";
            foreach (ManagementObject mo in moc)
            {
                if (propertyThatMustContainTrue == null || Equals(mo[propertyThatMustContainTrue], true))
                {
                    object ret = mo[property];
                    if (ret != null)
                    {
                        value = ret.ToString().Trim();
                        break;
                    }
                }
            }
            return value;
        }
    }
}
