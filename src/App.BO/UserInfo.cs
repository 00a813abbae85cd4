/*
 * Holds one customer's identity, renewal and membership flags, and lists of membership and cart
 * codes; APIGetUserInfoById fills only the identity fields and RenewalExists.
 */
using System.Collections.Generic;

namespace App.BO
{
    public class UserInfo
    {
        public string MasterCustomerId { get; set; }
        public int SubCustomerId { get; set; }
        public bool RenewalExists { get; set; }
        public bool MembershipExists { get; set; }
        public List<string> CurrentMemberships { get; set; }
        public List<string> CartItems { get; set; }
    }
}
