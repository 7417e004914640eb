using Dapper;
using ImsPosLibraryCore.Helper;
using ImsPosLibraryCore.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ImsPosLibraryCore.DataAccessLayer
{
    /// <summary>Reads and writes the customer profiles (CUSTOMERPROFILE) and their link to the members (MEMBERSHIP).</summary>
    public class CustomerDataAccess
    {
        private const string LinkedElsewhere = "SELECT COUNT(*) FROM CUSTOMERPROFILE WHERE MEMBERNO = @MEMBERNO AND CUSTID <> ISNULL(@CUSTID, '')";

        public List<TCustomerProfile> GetAllCustomerProfiles()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.Query<TCustomerProfile>("SELECT * FROM CUSTOMERPROFILE ORDER BY CUSTNAME").ToList();
        }

        /// <summary>The profile of a customer id, or null.</summary>
        public TCustomerProfile GetCustomerProfile(string custId)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.QueryFirstOrDefault<TCustomerProfile>("SELECT * FROM CUSTOMERPROFILE WHERE CUSTID = @custId", new { custId });
        }

        /// <summary>The members, as the customer screen lists them.</summary>
        public List<Customer> GetMemberListAsCustomerObject()
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return conn.Query<Customer>("SELECT MEMID MemberNo, FNAME, MNAME, LNAME, T_STREET Address, MOBILE MobileNo, SCHEMEID MemberScheme, CNO CardNo, PANNO PANNo, VALIDITY ExpiryDate FROM MEMBERSHIP ORDER BY FNAME").ToList();
        }

        /// <summary>The members, read off the caller's thread (the loyalty point screens).</summary>
        public Task<List<Customer>> GetMemberList()
        {
            return Task.Run(() => GetMemberListAsCustomerObject());
        }

        /// <summary>A member's points left: all earned less all redeemed in MEMBERPOINTLEDGER.</summary>
        public async Task<decimal> GetMemberPoint(string memberNo)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                return await conn.ExecuteScalarAsync<decimal>("SELECT ISNULL(SUM(POINTEARNED - POINTREDEEMED), 0) FROM MEMBERPOINTLEDGER WHERE MEMID = @memberNo", new { memberNo });
        }

        /// <summary>Records a manual addition (PointEarned) or redemption (PointRedeemed) of a member's points, with its remark.</summary>
        public void SavePointAdjustment(Customer member)
        {
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                conn.Execute("INSERT INTO MEMBERPOINTLEDGER (MEMID, TRNDATE, POINTEARNED, POINTREDEEMED, REMARKS, USERNAME) VALUES (@MemberNo, GETDATE(), @PointEarned, @PointRedeemed, @Remarks, @UNAME)",
                    new { member.MemberNo, member.PointEarned, member.PointRedeemed, member.Remarks, GlobalClass.CurUser.UNAME });
        }

        /// <summary>
        /// The next customer id of the division (its initial followed by the next number), in
        /// RefNo.
        /// </summary>
        public FunctionResponse GetNewCustId(string division)
        {
            FunctionResponse response = Try.Run(() =>
            {
                using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                    return division + conn.ExecuteScalar<int>("SELECT ISNULL(MAX(CONVERT(INT, SUBSTRING(CUSTID, LEN(@division) + 1, 20))), 0) + 1 FROM CUSTOMERPROFILE WHERE CUSTID LIKE @division + '%' AND ISNUMERIC(SUBSTRING(CUSTID, LEN(@division) + 1, 20)) = 1", new { division });
            });
            response.RefNo = response.status == "ok" ? (string)response.result : null;
            return response;
        }

        /// <summary>
        /// "ok" when a new customer may take the member number: none is given, or the member
        /// exists and no customer is linked to it yet.
        /// </summary>
        public FunctionResponse CheckMember(TMember member)
        {
            return CheckMemberNo(member.MEMID, null);
        }

        /// <summary>"ok" when the customer's member number (if any) is a member that no other customer is linked to.</summary>
        public FunctionResponse CheckMeberLinkedToCustomer(TCustomerProfile customer)
        {
            return CheckMemberNo(customer.MEMBERNO, customer.CUSTID);
        }

        private FunctionResponse CheckMemberNo(string memberNo, string custId)
        {
            if (string.IsNullOrEmpty(memberNo))
                return new FunctionResponse { status = "ok" };
            using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
            {
                if (conn.ExecuteScalar<int>("SELECT COUNT(*) FROM MEMBERSHIP WHERE MEMID = @memberNo", new { memberNo }) == 0)
                    return new FunctionResponse { status = "error", result = "Member " + memberNo + " does not exist." };
                if (conn.ExecuteScalar<int>(LinkedElsewhere, new { MEMBERNO = memberNo, CUSTID = custId }) > 0)
                    return new FunctionResponse { status = "error", result = "Member " + memberNo + " is already linked to another customer." };
                return new FunctionResponse { status = "ok" };
            }
        }

        /// <summary>
        /// Registers a new member with the loyalty server (GlobalSetting.LoyaltyServerUrl) as JSON;
        /// the member id the server answers with is the result.
        /// </summary>
        public FunctionResponse PostCrmMemberInfo(TMember member)
        {
            return Try.Run(() =>
            {
                using (var client = new HttpClient())
                {
                    var content = new StringContent(JsonConvert.SerializeObject(member), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = client.PostAsync(GlobalSetting.LoyaltyServerUrl, content).Result;
                    string body = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                        throw new InvalidOperationException("The loyalty server refused the member: " + body);
                    return body.Trim().Trim('"');
                }
            });
        }

        /// <summary>Adds (mode "add") or updates the profile by CUSTID, and logs it.</summary>
        public FunctionResponse SaveCustomerProfile(RequstData<TCustomerProfile> request)
        {
            return Try.InTransaction(GlobalClass.DataConnectionString, (conn, tran) =>
            {
                TCustomerProfile c = request.data;
                conn.Execute(request.mode == "add"
                    ? "INSERT INTO CUSTOMERPROFILE (CUSTID, CUSTNAME, ADDRESS, PANNO, PHONE, MOBILENO, CUSTACCOUNT, MEMBERNO) VALUES (@CUSTID, @CUSTNAME, @ADDRESS, @PANNO, @PHONE, @MOBILENO, @CUSTACCOUNT, @MEMBERNO)"
                    : "UPDATE CUSTOMERPROFILE SET CUSTNAME = @CUSTNAME, ADDRESS = @ADDRESS, PANNO = @PANNO, PHONE = @PHONE, MOBILENO = @MOBILENO, CUSTACCOUNT = @CUSTACCOUNT, MEMBERNO = @MEMBERNO WHERE CUSTID = @CUSTID", c, tran);
                ActivityLog.SetUserActivityLog(request.requestUser, tran, request.requestSession, "Customer Profile", request.mode, c.CUSTNAME, c.CUSTID);
                return c.CUSTID;
            });
        }

        /// <summary>Deletes the profile; the database refuses while vouchers refer to it.</summary>
        public FunctionResponse DeleteCustomer(TCustomerProfile customer)
        {
            return Try.Run(() =>
            {
                using (var conn = new SqlConnection(GlobalClass.DataConnectionString))
                    return conn.Execute("DELETE FROM CUSTOMERPROFILE WHERE CUSTID = @CUSTID", new { customer.CUSTID });
            });
        }
    }
}
