/*
 * Checks the mainfunc lookups that read table and view rows, each against seeded data and against
 * a key that matches nothing. In each tested miss the field read back is an empty string, not
 * null, and the check methods return 0. The result objects themselves are dereferenced directly,
 * so a miss still yields an object.
 */
using mainlib;
using Xunit;

namespace tests
{
    // 資料表查詢: 每個工作一個測試, 含查無資料的情形
    public class LookupTests
    {
        private readonly mainfunc mf = new mainfunc();

        [Fact]
        public void ProgramText()
        {
            var rec = mf.GetProcText("POS0001");
            Assert.Equal("收銀機資料", rec.PROC_TEXT);
            Assert.Equal("POS", rec.SYS_GROUP);
            // A miss still returns a record, with PROC_TEXT empty, so the property read does not
            // throw.
            Assert.Equal("", mf.GetProcText("NONE").PROC_TEXT);
        }

        [Fact]
        public void UserMenu()
        {
            Assert.Equal(1, mf.CheckUserMenu("U001", "POS0001"));
            Assert.Equal(0, mf.CheckUserMenu("U001", "SYS0001"));
        }

        [Fact]
        public void CashRegisters()
        {
            Assert.Equal(1, mf.CheckEcrNo("01"));
            Assert.Equal(0, mf.CheckEcrNo("99"));
            Assert.Equal(1, mf.CheckEcrNoNew("01", "A01"));
            // The register alone is not enough; it must pair with the right second key.
            Assert.Equal(0, mf.CheckEcrNoNew("01", "A02"));
            Assert.Equal(1, mf.CheckPosLoginId("01", "U001"));
            // U001 is tied to register 01 only.
            Assert.Equal(0, mf.CheckPosLoginId("02", "U001"));
            var ecr = mf.GetPOS_ecrdat("01");
            Assert.Equal("127.0.0.1:18080", ecr.ECR_IP);
            Assert.Equal(1234, ecr.ECR_PW);
            Assert.Equal("C01", ecr.COMCODE);
            // Register 03 exists but has no address, so ECR_IP is empty while the row is found.
            Assert.Equal("", mf.GetPOS_ecrdat("03").ECR_IP);
            // Unknown register 99 gives a record with an empty ECR_NO.
            Assert.Equal("", mf.GetPOS_ecrdat("99").ECR_NO);
        }

        [Fact]
        public void PosUsers()
        {
            var rec = mf.GetPOS_PASSWD("U001", "C01");
            Assert.Equal("S001", rec.SALE_PID);
            Assert.Equal("王小明", rec.SALE_NAME);
            // The same user under another company code is a miss.
            Assert.Equal("", mf.GetPOS_PASSWD("U001", "C02").SALE_PID);
            Assert.Equal(1, mf.CheckSALE_PID("S001"));
            Assert.Equal(0, mf.CheckSALE_PID("S999"));
        }

        [Fact]
        public void CodeTables()
        {
            Assert.Equal("新增", mf.GetSYS_PASSWDOPER("1"));
            Assert.Equal("管理者", mf.GetSYS_USEDLEVEL("A"));
            Assert.Equal("否", mf.GetSYS_YNflag("N"));
            Assert.Equal("", mf.GetSYS_YNflag("X"));
            Assert.Equal("冷氣", mf.GetRP_TYPE("R1"));
            // A dblib row serves as the key carrier, with only CLASS_NO set.
            Assert.Equal("飲料", mf.getSTK_CLASS(new dblib.STK_CLASS { CLASS_NO = "A1" }).CLASS_NAME);
            Assert.Equal("", mf.getSTK_CLASS(new dblib.STK_CLASS { CLASS_NO = "ZZ" }).CLASS_NAME);
            // Each code-table lookup takes a key object with KEY_ID set and returns a row whose
            // KEY_TEXT is empty on a miss.
            Assert.Equal("門市", mf.GetTYPE_STORE(new cSYS_STORETYPE { KEY_ID = "2" }).KEY_TEXT);
            Assert.Equal("", mf.GetTYPE_STORE(new cSYS_STORETYPE { KEY_ID = "9" }).KEY_TEXT);
            Assert.Equal("北區", mf.GetSTOREFG_AREABASE(new cSYS_STOREFG_AREABASE { KEY_ID = "N" }).KEY_TEXT);
            Assert.Equal("營業部", mf.GetSTOREID_DEP(new cSYS_STOREID_DEP { KEY_ID = "D1" }).KEY_TEXT);
            Assert.Equal("營業中", mf.GetSTOREFG_STORE(new cSYS_STOREFG_STORE { KEY_ID = "Y" }).KEY_TEXT);
            Assert.Equal("可訂貨", mf.GetSTOREFG_ORD(new cSYS_STOREFG_ORD { KEY_ID = "Y" }).KEY_TEXT);
            Assert.Equal("應稅", mf.GetSTOREFG_TAXSTORE(new cSYS_STOREFG_TAXSTORE { KEY_ID = "Y" }).KEY_TEXT);
            Assert.Equal("直營", mf.GetSTOREFG_DISTYPE(new cSYS_STOREFG_DISTYPE { KEY_ID = "1" }).KEY_TEXT);
            Assert.Equal("轉發票", mf.GetSTOREFG_TFMINV(new cSYS_STOREFG_TFMINV { KEY_ID = "Y" }).KEY_TEXT);
        }

        [Fact]
        public void VendorsEmployeesFoodGroupsUnits()
        {
            var vnd = mf.GetSYS_VNDRDAT("V001");
            Assert.Equal("好食公司", vnd.VNDRNAME);
            Assert.Equal("好食台北", vnd.VNDRNAME_SUB);
            Assert.Equal("", mf.GetSYS_VNDRDAT("V999").VNDRNAME);
            var emp = mf.GetSYS_EMPDAT("E001");
            Assert.Equal("李大華", emp.EMPNAME);
            // E001 has no vendor, read back as an empty string.
            Assert.Equal("", emp.VNDRNO);
            Assert.Equal(1, mf.checkPOS_FOODGROUP("V001", "FG1"));
            // The food group key is vendor plus group number, so FG1 under V002 is a miss.
            Assert.Equal(0, mf.checkPOS_FOODGROUP("V002", "FG1"));
            Assert.Equal(1, mf.CheckUnitExist("箱"));
            Assert.Equal(0, mf.CheckUnitExist("盒"));
        }

        [Fact]
        public void UserStore()
        {
            // U001 在總部 (TYPE_STORE 1), U002 在門市
            Assert.Equal("S01", mf.GetUser2NO_STORE("U001"));
            // GetUserNO_STORE gives a head-office user an empty string and GetUserNO_STORE_HQ does
            // the reverse for a store user; GetUser2NO_STORE returns the store either way.
            Assert.Equal("", mf.GetUserNO_STORE("U001"));
            Assert.Equal("S02", mf.GetUserNO_STORE("U002"));
            Assert.Equal("S01", mf.GetUserNO_STORE_HQ("U001"));
            Assert.Equal("", mf.GetUserNO_STORE_HQ("U002"));
            Assert.Equal("台北店", mf.GetUserNM_STORE("U002"));
            Assert.Equal("2", mf.GetUserTYPE_STORE("U002"));
            Assert.Equal("N01", mf.GetUserID_OFFICE("U002"));
            // An unknown user yields empty rather than an exception.
            Assert.Equal("", mf.GetUser2NO_STORE("NOBODY"));
        }

        [Fact]
        public void Stores()
        {
            Assert.Equal(1, mf.CheckNO_STORE("S02"));
            Assert.Equal(0, mf.CheckNO_STORE("S99"));
            // Takes no argument and returns 1 with the seeded data.
            Assert.Equal(1, mf.CheckTYPE_STORE());
            var byNo = mf.GetPOS_NM_STORE(new cPOS_NM_STORE { NO_STORE = "S02" });
            Assert.Equal("台北店", byNo.NM_STORE);
            Assert.Equal("門市", byNo.KEY_TEXT);
            // Reverse lookup from store name to number.
            Assert.Equal("S02", mf.GetPOS_NO_STORE(new cPOS_NM_STORE { NM_STORE = "台北店" }).NO_STORE);
            Assert.Equal("", mf.GetPOS_NO_STORE(new cPOS_NM_STORE { NM_STORE = "無" }).NO_STORE);
        }
    }
}
