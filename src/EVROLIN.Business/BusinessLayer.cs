/*
 * Static helpers that build the login redirect address and read customer records through
 * AppProvider. They turn the returned customer XML element into a UserInfo, or into the codes of
 * memberships still in force.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using App.BO;
using PersonifyConnector;

namespace EVROLIN.Business
{
    public static class BusinessLayer
    {
        public static string GetLoginURL(string returnURL)
        {
            // The return address is URL-encoded so that its own query string stays inside the
            // single ReturnURL parameter.
            return ConfigurationManager.AppSettings["LoginURL"] + "?ReturnURL=" + HttpUtility.UrlEncode(returnURL);
        }

        public static UserInfo APIGetUserInfoById(string masterCustomerId, int subCustomerId)
        {
            var customer = AppProvider.GetCustomer(masterCustomerId, subCustomerId);
            if (customer == null)
                return null;
            // The bool cast requires a renewal attribute on the customer element, or it throws;
            // the membership and cart lists are left null.
            return new UserInfo { MasterCustomerId = masterCustomerId, SubCustomerId = subCustomerId, RenewalExists = (bool)customer.Attribute("renewal") };
        }

        public static List<string> GetActiveMemberships(string masterCustomerId, int subCustomerId)
        {
            // An unknown customer gives an empty list, not null. A membership whose end date is
            // today is kept, and one that ended yesterday is dropped.
            return AppProvider.GetCustomer(masterCustomerId, subCustomerId)?.Elements("membership")
                .Where(m => (DateTime)m.Attribute("end") >= DateTime.Today)
                .Select(m => (string)m.Attribute("code")).ToList() ?? new List<string>();
        }
    }
}
