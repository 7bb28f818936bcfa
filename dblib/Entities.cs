/*
 * Defines plain row classes that Dapper fills from the database, one class per table or view and
 * one property per column. NEWPMSEntities builds its SELECT from the class name, so each class
 * must keep its table's exact name. Dapper fills each property from the column of the same name.
 * The eight KEY_TEXT_ROW subclasses share one shape and differ only in the table their name points
 * to.
 */
using System;

namespace dblib
{
    // 資料表與檢視的資料列, 欄位名稱同資料庫
    public class SYS_procdat
    {
        public string MsgId { get; set; }
        /// <summary>
        /// Key the tests look programs up by, for example POS0001, which returns PROC_TEXT and
        /// SYS_GROUP from the same row.
        /// </summary>
        public string PROC_NAME { get; set; }
        public string PROC_TEXT { get; set; }
        public string SYS_GROUP { get; set; }
    }

    public class SYS_usermenu
    {
        public string USER_ID { get; set; }
        public string PROC_NAME { get; set; }
    }

    public class POS_ecrdat
    {
        public string MsgId { get; set; }
        public string ECR_NO { get; set; }
        public string ECR_OPER { get; set; }
        public string ECR_FLOOR { get; set; }
        public string ECR_MEMO { get; set; }
        public string ECR_VER { get; set; }
        public string ECR_IP { get; set; }
        /// <summary>
        /// Nullable so a register whose password column is empty still maps; the tests depend on
        /// register 04 having no value here.
        /// </summary>
        public Nullable<decimal> ECR_PW { get; set; }
        public string VNDRNO { get; set; }
        public string VNDRNAME { get; set; }
        public string VNDRNO_SUB { get; set; }
        public string SUBNAME { get; set; }
        public string COMCODE { get; set; }
        /// <summary>
        /// Every property stays null when the selected row has no column of that name, so an added
        /// property needs a matching column.
        /// </summary>
        public string SERVICEHOST { get; set; }
    }

    public class SYS_passwdoper
    {
        public string CODE_ID { get; set; }
        public string CODE_TEXT { get; set; }
    }

    public class POS_passwd
    {
        public string comcode { get; set; }
        public string USER_ID { get; set; }
        public string SALE_PID { get; set; }
        public string SALE_NAME { get; set; }
    }

    public class POS_casherno
    {
        public string ECR_NO { get; set; }
        public string USER_ID { get; set; }
    }

    public class SYS_usedlevel
    {
        public string LEVEL_KEY { get; set; }
        /// <summary>
        /// Dapper matches this property to its column by name, so it must keep the column's exact
        /// spelling; a property renamed alone would stay null.
        /// </summary>
        public string LEVLE_TEXT { get; set; }
    }

    public class SYS_YNflag
    {
        public string CODE_ID { get; set; }
        public string CODE_TEXT { get; set; }
    }

    public class SYS_vndrdat
    {
        public string VNDRNO { get; set; }
        public string VNDRNAME { get; set; }
        public string VNDRNO_SUB { get; set; }
        public string VNDRNAME_SUB { get; set; }
    }

    public class SYS_empdat
    {
        public string MsgId { get; set; }
        public string EMPKIND { get; set; }
        public string EMPNO { get; set; }
        public string VNDRNO { get; set; }
        public string EMPNAME { get; set; }
    }

    public class POS_foodgroup
    {
        public string FG_VNDRNO { get; set; }
        public string FG_NO { get; set; }
    }

    public class STK_CLASS
    {
        public string MsgId { get; set; }
        public string CLASS_NO { get; set; }
        public string CLASS_NAME { get; set; }
    }

    public class SYS_userdat
    {
        public string MsgId { get; set; }
        public string USER_ID { get; set; }
        public string USER_PASSWD { get; set; }
        public string USER_NAME { get; set; }
        public string USER_DEPT { get; set; }
        public string USER_MEMO { get; set; }
        /// <summary>
        /// Nullable, like CREATE_DT below, so user rows with these columns empty still load.
        /// </summary>
        public Nullable<decimal> USER_PREM { get; set; }
        public string CREATE_ID { get; set; }
        public Nullable<DateTime> CREATE_DT { get; set; }
        public string NO_STORE { get; set; }
    }

    public class POS_storedat
    {
        public string NO_STORE { get; set; }
        public string NM_STORE { get; set; }
        public string TYPE_STORE { get; set; }
        public string ID_OFFICE { get; set; }
    }

    public class SYS_factory
    {
        public string UNIT_NAME { get; set; }
    }

    public class SYS_repairptype
    {
        public string CLASS_NO { get; set; }
        public string CLASS_NAME { get; set; }
    }

    public class POS_BUDGET
    {
        public string NO_STORE { get; set; }
        /// <summary>
        /// Not nullable; the tests check targets per store and day through this column.
        /// </summary>
        public DateTime SALE_DATE { get; set; }
    }

    // 代碼表: 代碼與說明
    public class KEY_TEXT_ROW
    {
        /// <summary>
        /// Code that callers look up by; KEY_TEXT beside it holds the text returned for a match.
        /// </summary>
        public string KEY_ID { get; set; }
        public string KEY_TEXT { get; set; }
    }

    /// <summary>
    /// Adds nothing, yet Rows&lt;T&gt; uses typeof(T).Name, so Rows&lt;SYS_storetype&gt; runs
    /// SELECT * FROM SYS_storetype while sharing KEY_TEXT_ROW's columns; the same holds for the
    /// seven classes below.
    /// </summary>
    public class SYS_storetype : KEY_TEXT_ROW { }
    public class SYS_storefgareabase : KEY_TEXT_ROW { }
    public class SYS_storeiddep : KEY_TEXT_ROW { }
    public class SYS_storefgstore : KEY_TEXT_ROW { }
    public class SYS_storefgord : KEY_TEXT_ROW { }
    public class SYS_storefgtaxstore : KEY_TEXT_ROW { }
    public class SYS_storefgdistype : KEY_TEXT_ROW { }
    public class SYS_storefgtfminv : KEY_TEXT_ROW { }

    /// <summary>
    /// Unlike POS_storedat it carries a KEY_TEXT column, so the store's code text comes back with
    /// its number and name in one row.
    /// </summary>
    public class vPOS_storedat
    {
        public string MsgId { get; set; }
        public string NO_STORE { get; set; }
        public string NM_STORE { get; set; }
        public string KEY_TEXT { get; set; }
    }
}
