/*
 * Action filter that runs before each action it decorates and either refreshes the session user or
 * sets one up. If a "users" list is already in session, it reloads the first user's cart and
 * recomputes the membership session flags. Otherwise it tries to log in from a "ct" request value
 * through LoginByCT. If the session is still empty after that, GoToLogin redirects to the login
 * page. LoginByCT and the refresh path share the session keys "users", "MembershipExists" and
 * "RenewalExists".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using EVROLIN.Business;
using App.BO;
using System.Configuration;
using PersonifyConnector;

namespace EVROLIN.MyAccountApp
{
    public class LoggingFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            
            base.OnActionExecuting(context);
            if (context.HttpContext.Session["users"] != null)
            {
                var users = context.HttpContext.Session["users"] as List<UserInfo>;
                // Only the first list entry is used, and its cart is fetched again on every
                // request. CurrentMemberships is not reloaded here, so the flag comes from the
                // memberships stored at login.
                users[0].CartItems = AppProvider.GetShoppingCartItems(users[0].MasterCustomerId, users[0].SubCustomerId);
                users[0].MembershipExists = false;
                if (users[0].CurrentMemberships != null && users[0].CurrentMemberships.Count > 0)
                    users[0].MembershipExists = true;
                // The flag is true if either a renewal or a membership exists, so a user with only
                // a renewal still counts as a member.
                HttpContext.Current.Session["MembershipExists"] = users[0].RenewalExists || users[0].MembershipExists;
                HttpContext.Current.Session["RenewalExists"] = users[0].RenewalExists;    
            }

            if (context.HttpContext.Session["users"] == null)
            {
                LoginByCT(context.HttpContext);
            }
            // The check runs again because LoginByCT may have filled the session; the redirect
            // happens only if the token login did not.
            if (context.HttpContext.Session["users"] == null)
            {
                GoToLogin(context.HttpContext);
            }
        }
        
        public void GoToLogin(HttpContextBase context)
        {
            // The login URL is built from the MyAccountURL app setting.
            string loginPath = BusinessLayer.GetLoginURL(ConfigurationManager.AppSettings["MyAccountURL"]);
            context.Response.Redirect(loginPath);
        }

        public void LoginByCT(HttpContextBase context)
        {
            if (!string.IsNullOrEmpty(context.Request["ct"]))
            {
                string encryptedToken = context.Request["ct"];
                string decryptedToken = SSOProvider.CustomerTokenDecrypt(encryptedToken);
                // Both token forms are stored in session, even when decryption returns an empty
                // string.
                context.Session["ct"] = encryptedToken;
                context.Session["ctd"] = decryptedToken;

                if (!string.IsNullOrEmpty(decryptedToken))
                {
                    string DecryptedIdString = SSOProvider.TIMSSCustomerIdentifierGet(decryptedToken);
                    if (!string.IsNullOrEmpty(DecryptedIdString))
                    {                       
                        // The identifier must have exactly two parts. For example, "000123|0"
                        // gives master "000123" and sub 0. Any other shape leaves the user logged
                        // out.
                        string[] customerIdParts = DecryptedIdString.Split('|');
                        if (customerIdParts != null && customerIdParts.Length == 2)
                        {
                            string masterCustomerId = customerIdParts[0];
                            // The sub id must parse as a 16-bit integer, or Convert throws.
                            int subCustomerId = Convert.ToInt16(customerIdParts[1]);
                            UserInfo ctUser = BusinessLayer.APIGetUserInfoById(masterCustomerId, subCustomerId);

                            if (ctUser != null)
                            {
                                List<UserInfo> users = new List<UserInfo>();
                                ctUser.CartItems = AppProvider.GetShoppingCartItems(ctUser.MasterCustomerId, ctUser.SubCustomerId);
                                ctUser.MembershipExists = false;
                                ctUser.CurrentMemberships = BusinessLayer.GetActiveMemberships(ctUser.MasterCustomerId, ctUser.SubCustomerId);
                                if (ctUser.CurrentMemberships != null && ctUser.CurrentMemberships.Count > 0)
                                    ctUser.MembershipExists = true;

                                HttpContext.Current.Session["MembershipExists"] = ctUser.RenewalExists || ctUser.MembershipExists;
                                HttpContext.Current.Session["RenewalExists"] = ctUser.RenewalExists;


                                users.Add(ctUser);
                                // A one-element list is stored, which matches the users[0] reads
                                // on later requests.
                                HttpContext.Current.Session["users"] = users;

                            }
                        }

                    }
                }
            }
        }
    }
}
