/*
 * Exercises the mainfunc calls that run stored procedures, checking each return code and then
 * reading the affected table directly through Scalar's own connection. Two tests break the
 * database on purpose, dropping a procedure or renaming a table, and restore it in finally so
 * later tests still find it. The tests change shared rows and expect the seeded starting state.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dapper;
using mainlib;
using MySqlConnector;
using Xunit;

namespace tests
{
    // 預存程序: 看回傳值與資料庫裡的結果
    public class ActionTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own mainfunc.
        /// </summary>
        private readonly mainfunc mf = new mainfunc();

        /// <summary>
        /// Opens and disposes a separate connection per call and returns the first column of the
        /// first row; DDL runs through it too, with object as T and the result ignored.
        /// </summary>
        private static T Scalar<T>(string sql, object param = null)
        {
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["NEWPMSEntities"].ConnectionString))
            {
                return conn.ExecuteScalar<T>(sql, param);
            }
        }

        [Fact]
        public void NewRandomSerial()
        {
            string id = mf.GetNewID();
            // A UUID in text form is 32 hex digits plus 4 hyphens, hence 36.
            Assert.Equal(36, id.Length);
            Assert.NotEqual(id, mf.GetNewID());
            // 預存程序失敗時傳回空字串, 不把錯誤訊息當成序號
            Scalar<object>("DROP PROCEDURE GETNEWID");
            try
            {
                Assert.Equal("", mf.GetNewID());
            }
            finally
            {
                // Recreates the procedure with a body returning UUID text; if this failed, every
                // later GetNewID would return an empty string.
                Scalar<object>("CREATE PROCEDURE GETNEWID() SELECT CAST(UUID() AS CHAR)");
            }
        }

        [Fact]
        public void MenuPermissions()
        {
            Assert.Equal(1, mf.CheckUserMenu("U002", "OLD0001"));
            // The menu rebuild returns 0 and removes the OLD0001 entry U002 held before.
            Assert.Equal(0, mf.SYS_MENUUPD());
            Assert.Equal(0, mf.CheckUserMenu("U002", "OLD0001"));

            Assert.Equal(0, mf.CheckUserMenu("U002", "SYS0001"));
            Assert.Equal(0, mf.SYS_MENUUPD2("U002"));
            Assert.Equal(1, mf.CheckUserMenu("U002", "SYS0001"));
            // Granting menus to an unknown user reports 1 instead of 0.
            Assert.Equal(1, mf.SYS_MENUUPD2("NOBODY"));
        }

        [Fact]
        public void SystemStatusRecord()
        {
            Assert.Equal(0, mf.SystemStatusRecord("TestStatus", "測試"));
            Assert.Equal("測試", Scalar<string>("SELECT PROC_STATUS FROM SYS_systemstatus WHERE PROC_NAME = 'TestStatus'"));
            // 收銀機 04 沒有 ECR_PW: GetPOS_ecrdat 把錯誤記進系統狀態
            mf.GetPOS_ecrdat("04");
            // Only the presence of a GetPOS_ecrdat status row is checked, so a count above zero
            // suffices.
            Assert.True(Scalar<int>("SELECT COUNT(*) FROM SYS_systemstatus WHERE PROC_NAME = 'GetPOS_ecrdat'") > 0);
        }

        [Fact]
        public void RegisterKeySetting()
        {
            Assert.Equal(0, mf.SETPOSKEY("A", "K1", "C01", "02", "U001"));
            Assert.Equal(0, mf.SETPOSKEY("A", "K2", "C01", "02", "U001"));
            // Adding twice for register 02 leaves K2 as the value read back.
            Assert.Equal("K2", Scalar<string>("SELECT ECR_SERNO FROM POS_poskey WHERE ECR_NO = '02'"));
            Assert.Equal(0, mf.SETPOSKEY("D", "", "C01", "02", "U001"));
            // D clears every key row of the register, as the count of zero shows.
            Assert.Equal(0, Scalar<int>("SELECT COUNT(*) FROM POS_poskey WHERE ECR_NO = '02'"));
        }

        [Fact]
        public void Invoices()
        {
            Assert.Equal("AB12345678", mf.GetTranSaleDate("01", "20261201", 1, "C01"));
            // Transaction 2 has no invoice, so the lookup returns an empty string.
            Assert.Equal("", mf.GetTranSaleDate("01", "20261201", 2, "C01"));

            Assert.Equal(0, mf.rtnInvoiceSave("A", "01", "20261201", 1, "C01"));
            Assert.Equal("AB12345678", Scalar<string>("SELECT INV_NO FROM POS_invvoid WHERE ECR_NO = '01'"));
            Assert.Equal(0, mf.rtnInvoiceSave("D", "01", "20261201", 1, "C01"));
            Assert.Equal(0, Scalar<int>("SELECT COUNT(*) FROM POS_invvoid"));
            // Voiding transaction 2, which has no invoice, returns 1.
            Assert.Equal(1, mf.rtnInvoiceSave("A", "01", "20261201", 2, "C01"));
        }

        [Fact]
        public void OlapAndPageLogs()
        {
            var rec = new WcfOLAPLOG { Type = "SALE", LoginUserId = "U001", Sel = "台北店", Area = "ROW", AreaIndex = 0 };
            Assert.Equal("台北店", mf.rwOLAPLOG(rec));
            rec.Sel = "";
            // An empty Sel stores nothing and returns the value last saved for this user and Type.
            Assert.Equal("台北店", mf.rwOLAPLOG(rec));
            // The page log has no value for this user yet, so it returns empty.
            Assert.Equal("", mf.rwPAGELOG(rec));
            Assert.Equal("門市", mf.rOLAPSTD(rec));
            rec.Sel = "第2頁";
            Assert.Equal("第2頁", mf.rwPAGELOG(rec));
            rec.LoginUserId = "U002";
            rec.Sel = "";
            // U002 has no saved OLAP value, so an empty Sel returns empty.
            Assert.Equal("", mf.rwOLAPLOG(rec));
            rec.AreaIndex = 1;
            Assert.Equal("", mf.rOLAPSTD(rec));
        }

        [Fact]
        public void RepairRequestNumber()
        {
            string first = mf.GetRP_UID();
            Assert.Matches("^PR" + DateTime.Now.Year + "[0-9]{5}$", first);
            // For a four-digit year, Substring(6) skips PR and the year, leaving the five-digit
            // counter; a first value ending 00012 requires the next to end 00013.
            Assert.Equal(int.Parse(first.Substring(6)) + 1, int.Parse(mf.GetRP_UID().Substring(6)));
            // 預存程序失敗時傳回空字串, 不把錯誤訊息當成編號
            Scalar<object>("RENAME TABLE DOC_repairno TO DOC_repairno_off");
            try
            {
                Assert.Equal("", mf.GetRP_UID());
            }
            finally
            {
                // Restores the table so later number requests succeed.
                Scalar<object>("RENAME TABLE DOC_repairno_off TO DOC_repairno");
            }
        }

        [Fact]
        public void SalesTargets()
        {
            var beg = new DateTime(2026, 12, 1);
            Assert.Equal(0, mf.CheckBUDGETExist("S02", beg));
            Assert.Equal(0, mf.wrPOS_BUDGET("S02", beg, beg.AddDays(2), 1000, "U001"));
            Assert.Equal(1, mf.CheckBUDGETExist("S02", beg));
            // The first range covers its start and end day, so the third day exists and the fourth
            // does not.
            Assert.Equal(1, mf.CheckBUDGETExist("S02", beg.AddDays(2)));
            Assert.Equal(0, mf.CheckBUDGETExist("S02", beg.AddDays(3)));
            Assert.Equal(0, mf.wrPOS_BUDGET("S02", beg.AddDays(2), beg.AddDays(3), 2000, "U001"));
            // The second range starts on the first range's last day, and that day's amount now
            // reads 2000.
            Assert.Equal(2000, Scalar<int>("SELECT SALE_AMT FROM POS_BUDGET WHERE NO_STORE = 'S02' AND SALE_DATE = '2026-12-03'"));
        }

        [Fact]
        public void Captcha()
        {
            var key = new WcfCAPTCHA { PUBLICKEY = "abc", MIXKEY = "mix" };
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("abcmix"));
            // Expected text is the first two MD5 bytes of PUBLICKEY followed by MIXKEY, as four
            // uppercase hex digits; the second call shows the result is repeatable.
            string expected = string.Concat(hash.Take(2).Select(b => b.ToString("X2")));
            Assert.Equal(expected, mf.GetCAPTCHA(key));
            Assert.Equal(expected, mf.GetCAPTCHA(key));
        }

        [Fact]
        public void PasswordChange()
        {
            Assert.Equal("0", mf.UDPASSWD(new cSYS_userdat { USER_ID = "U002", USER_PASSWD = "new2" }));
            Assert.Equal("new2", Scalar<string>("SELECT USER_PASSWD FROM SYS_userdat WHERE USER_ID = 'U002'"));
            // The return code comes back as text, 1 for an unknown user.
            Assert.Equal("1", mf.UDPASSWD(new cSYS_userdat { USER_ID = "NOBODY", USER_PASSWD = "x" }));
        }
    }
}
