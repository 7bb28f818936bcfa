/*
 * Wraps one MySQL connection that the constructor opens from the NEWPMSEntities connection string
 * and Dispose closes, so callers hold an instance in a using block. Each table or view property
 * runs SELECT * FROM the row class's name through Dapper and returns all rows. Each procedure
 * method sends CALL with named parameters taken from an anonymous object. It returns the first
 * column of each result row, as string or nullable int.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Dapper;
using MySqlConnector;

namespace dblib
{
    /// <summary>
    /// 資料庫存取: 資料表與檢視以屬性讀出全部資料列, 預存程序以方法呼叫並傳回第一欄.
    /// </summary>
    public class NEWPMSEntities : IDisposable
    {
        /// <summary>
        /// Opened once and shared by every query of this instance; nothing reopens it after
        /// Dispose.
        /// </summary>
        private readonly MySqlConnection conn;

        public NEWPMSEntities()
        {
            // When the config has no entry of this name the indexer gives null and reading
            // ConnectionString throws, so construction fails before any query.
            conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["NEWPMSEntities"].ConnectionString);
            // Opened eagerly, so a wrong connection string or unreachable server fails here rather
            // than at the first property read.
            conn.Open();
        }

        public void Dispose()
        {
            conn.Dispose();
        }

        /// <summary>
        /// Dapper buffers by default, so the whole table is read into memory before this returns;
        /// no WHERE clause exists, so any filtering by callers happens in memory after loading
        /// every row.
        /// </summary>
        private IEnumerable<T> Rows<T>()
        {
            // The table name is the type's name, not a parameter; renaming a row class changes
            // which table is read.
            return conn.Query<T>("SELECT * FROM " + typeof(T).Name);
        }

        /// <summary>
        /// Each read of any of these properties reruns the query, so callers that read one twice
        /// hit the database twice.
        /// </summary>
        public IEnumerable<SYS_procdat> SYS_procdat { get { return Rows<SYS_procdat>(); } }
        public IEnumerable<SYS_usermenu> SYS_usermenu { get { return Rows<SYS_usermenu>(); } }
        public IEnumerable<POS_ecrdat> POS_ecrdat { get { return Rows<POS_ecrdat>(); } }
        public IEnumerable<SYS_passwdoper> SYS_passwdoper { get { return Rows<SYS_passwdoper>(); } }
        public IEnumerable<POS_passwd> POS_passwd { get { return Rows<POS_passwd>(); } }
        public IEnumerable<POS_casherno> POS_casherno { get { return Rows<POS_casherno>(); } }
        public IEnumerable<SYS_usedlevel> SYS_usedlevel { get { return Rows<SYS_usedlevel>(); } }
        public IEnumerable<SYS_YNflag> SYS_YNflag { get { return Rows<SYS_YNflag>(); } }
        public IEnumerable<SYS_vndrdat> SYS_vndrdat { get { return Rows<SYS_vndrdat>(); } }
        public IEnumerable<SYS_empdat> SYS_empdat { get { return Rows<SYS_empdat>(); } }
        public IEnumerable<POS_foodgroup> POS_foodgroup { get { return Rows<POS_foodgroup>(); } }
        public IEnumerable<STK_CLASS> STK_CLASS { get { return Rows<STK_CLASS>(); } }
        public IEnumerable<SYS_userdat> SYS_userdat { get { return Rows<SYS_userdat>(); } }
        public IEnumerable<POS_storedat> POS_storedat { get { return Rows<POS_storedat>(); } }
        public IEnumerable<SYS_factory> SYS_factory { get { return Rows<SYS_factory>(); } }
        public IEnumerable<SYS_repairptype> SYS_repairptype { get { return Rows<SYS_repairptype>(); } }
        public IEnumerable<POS_BUDGET> POS_BUDGET { get { return Rows<POS_BUDGET>(); } }
        public IEnumerable<SYS_storetype> SYS_storetype { get { return Rows<SYS_storetype>(); } }
        public IEnumerable<SYS_storefgareabase> SYS_storefgareabase { get { return Rows<SYS_storefgareabase>(); } }
        public IEnumerable<SYS_storeiddep> SYS_storeiddep { get { return Rows<SYS_storeiddep>(); } }
        public IEnumerable<SYS_storefgstore> SYS_storefgstore { get { return Rows<SYS_storefgstore>(); } }
        public IEnumerable<SYS_storefgord> SYS_storefgord { get { return Rows<SYS_storefgord>(); } }
        public IEnumerable<SYS_storefgtaxstore> SYS_storefgtaxstore { get { return Rows<SYS_storefgtaxstore>(); } }
        public IEnumerable<SYS_storefgdistype> SYS_storefgdistype { get { return Rows<SYS_storefgdistype>(); } }
        public IEnumerable<SYS_storefgtfminv> SYS_storefgtfminv { get { return Rows<SYS_storefgtfminv>(); } }
        public IEnumerable<vPOS_storedat> vPOS_storedat { get { return Rows<vPOS_storedat>(); } }

        public IEnumerable<string> GETNEWID()
        {
            // The tests expect one 36-character UUID text per call.
            return conn.Query<string>("CALL GETNEWID()");
        }

        public IEnumerable<int?> PUTSYSTEMSTATUS(string PROC_NAME, string PROC_STATUS)
        {
            // Dapper binds each @name to the anonymous object's property of that name, so the
            // property names here must equal the placeholders.
            return conn.Query<int?>("CALL PUTSYSTEMSTATUS(@PROC_NAME, @PROC_STATUS)", new { PROC_NAME, PROC_STATUS });
        }

        public IEnumerable<int?> POS_收銀機鍵位設定(string MODE, string ECR_SERNO, string COMCODE, string ECR_NO, string USER_ID)
        {
            // MODE picks the action; the tests use A to add or replace and D to delete the key row
            // of one register.
            return conn.Query<int?>("CALL POS_收銀機鍵位設定(@MODE, @ECR_SERNO, @COMCODE, @ECR_NO, @USER_ID)", new { MODE, ECR_SERNO, COMCODE, ECR_NO, USER_ID });
        }

        public IEnumerable<int?> SYS_系統選單資料更新()
        {
            return conn.Query<int?>("CALL SYS_系統選單資料更新()");
        }

        public IEnumerable<int?> SYS_系統選單使用權限更新(string USER_ID)
        {
            return conn.Query<int?>("CALL SYS_系統選單使用權限更新(@USER_ID)", new { USER_ID });
        }

        public IEnumerable<string> POS_發票查詢(string ECR_NO, string SYS_DATE, int TRN_COUNT, string COMNO)
        {
            // SYS_DATE travels as text and TRN_COUNT as an integer; a transaction with no invoice
            // yields no value.
            return conn.Query<string>("CALL POS_發票查詢(@ECR_NO, @SYS_DATE, @TRN_COUNT, @COMNO)", new { ECR_NO, SYS_DATE, TRN_COUNT, COMNO });
        }

        public IEnumerable<int?> POS_作廢發票存檔(string MODE, string ECR_NO, string SYS_DATE, int TRN_COUNT, string COMNO)
        {
            return conn.Query<int?>("CALL POS_作廢發票存檔(@MODE, @ECR_NO, @SYS_DATE, @TRN_COUNT, @COMNO)", new { MODE, ECR_NO, SYS_DATE, TRN_COUNT, COMNO });
        }

        public IEnumerable<string> TSQL_OLAPLOG(string Type, string LoginUserId, string Sel, string Area, int AreaIndex)
        {
            // The three log methods share this parameter list and differ only in the procedure
            // they call.
            return conn.Query<string>("CALL TSQL_OLAPLOG(@Type, @LoginUserId, @Sel, @Area, @AreaIndex)", new { Type, LoginUserId, Sel, Area, AreaIndex });
        }

        public IEnumerable<string> TSQL_OLAPSTD(string Type, string LoginUserId, string Sel, string Area, int AreaIndex)
        {
            return conn.Query<string>("CALL TSQL_OLAPSTD(@Type, @LoginUserId, @Sel, @Area, @AreaIndex)", new { Type, LoginUserId, Sel, Area, AreaIndex });
        }

        public IEnumerable<string> TSQL_PAGELOG(string Type, string LoginUserId, string Sel, string Area, int AreaIndex)
        {
            return conn.Query<string>("CALL TSQL_PAGELOG(@Type, @LoginUserId, @Sel, @Area, @AreaIndex)", new { Type, LoginUserId, Sel, Area, AreaIndex });
        }

        public IEnumerable<int?> DOC_取請修編號()
        {
            return conn.Query<int?>("CALL DOC_取請修編號()");
        }

        public IEnumerable<int?> TSQL_目標業績(string NO_STORE, DateTime BEGDT, DateTime ENDDT, int SALE_AMT, string CREATE_ID)
        {
            // The two DateTime values bound the range inclusively in the tests: a range of three
            // days makes the first and last day exist.
            return conn.Query<int?>("CALL TSQL_目標業績(@NO_STORE, @BEGDT, @ENDDT, @SALE_AMT, @CREATE_ID)", new { NO_STORE, BEGDT, ENDDT, SALE_AMT, CREATE_ID });
        }

        public IEnumerable<string> SYS_CAPTCHA(string PUBLICKEY, string MIXKEY)
        {
            return conn.Query<string>("CALL SYS_CAPTCHA(@PUBLICKEY, @MIXKEY)", new { PUBLICKEY, MIXKEY });
        }

        public IEnumerable<int?> SYS_帳號密碼更新(string USER_ID, string USER_PASSWD)
        {
            // Through mainfunc the tests read 0 back for an existing user and 1 for an unknown
            // one.
            return conn.Query<int?>("CALL SYS_帳號密碼更新(@USER_ID, @USER_PASSWD)", new { USER_ID, USER_PASSWD });
        }
    }
}
