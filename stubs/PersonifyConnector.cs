// Stand-in for the PersonifyConnector library and the Personify SSO and data services behind it,
// which can't be had here: its customers come from the XML file that the PersonifyData setting names.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PersonifyConnector
{
    public static class SSOProvider
    {
        public static string CustomerTokenDecrypt(string encryptedToken)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(encryptedToken));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public static string TIMSSCustomerIdentifierGet(string customerToken)
        {
            return AppProvider.Customers().Where(c => (string)c.Attribute("token") == customerToken)
                .Select(c => (string)c.Attribute("id")).FirstOrDefault();
        }
    }

    public static class AppProvider
    {
        internal static IEnumerable<XElement> Customers()
        {
            string path = ConfigurationManager.AppSettings["PersonifyData"].Replace('\\', Path.DirectorySeparatorChar);
            return XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path)).Elements("customer");
        }

        public static XElement GetCustomer(string masterCustomerId, int subCustomerId)
        {
            return Customers().FirstOrDefault(c => (string)c.Attribute("id") == masterCustomerId + "|" + subCustomerId);
        }

        public static List<string> GetShoppingCartItems(string masterCustomerId, int subCustomerId)
        {
            return GetCustomer(masterCustomerId, subCustomerId)?.Elements("cart").Select(c => c.Value).ToList() ?? new List<string>();
        }
    }
}
