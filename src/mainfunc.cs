/*
 * Gives a web application one class of helpers, most of which open a NEWPMSEntities context, run
 * one query or database call, copy the result into a plain DTO or scalar, and dispose the context
 * before returning. Every data method stands alone: each opens its own context, so there is no
 * call order to keep. The only shared state is the two status constants, plus the process-wide
 * ServicePointManager settings that JsonSelectCWB changes. Most methods catch every exception and
 * return their preset defaults (empty strings, 0, or CONST_FAILURE), so callers see a missing row
 * and a database error the same way. A few methods call out over HTTP instead: to a register's
 * address, or to a public weather RSS feed. Others check a company number, build IDs, or encrypt
 * text with AES.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Xml;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Data.Objects;
using dblib;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.Configuration;
using Newtonsoft.Json;


using Newtonsoft.Json.Linq;

namespace mainlib
{
    /// <summary>
    /// Has no constructor and no per-request state beyond the two constant fields, so one instance
    /// can serve many calls. Every database method gets its connection from a new NEWPMSEntities
    /// inside a using block, so nothing stays open between calls.
    /// </summary>
    public class mainfunc
    {

        //0是正常離開 
        private int CONST_SUCCEED = 0;
        //1是無法正常離開
        private int CONST_FAILURE = 1;

        /// <summary>
        /// Maps null to an empty string and trims anything else after ToString, so callers always
        /// get a non-null string. For example, null gives "" and " A01 " gives "A01". GetPOS_ecrdat
        /// relies on this so that later ECR_IP.Trim() calls cannot hit null.
        /// </summary>
        public string TrimOrEmpty(object oData)
        {
            if (oData == null) return "";
            else return oData.ToString().Trim();
        }

        public string SetPageTitleName()
        {
            // The AppSettings indexer returns null when the WebTitleName key is absent, so callers
            // must allow for a null title.
            return WebConfigurationManager.AppSettings["WebTitleName"];
        }

        public string GetStoreName(Page myPage)
        {
            string rtn_string = "未定義";
            // Returns the server's own machine name only when it is one of the three fixed hosts
            // listed here. Any other machine gets the literal 未定義.
            if (myPage.Server.MachineName == "devpc1.example" || myPage.Server.MachineName == "appsrv1.example" || myPage.Server.MachineName == "appsrv2.example") { rtn_string = myPage.Server.MachineName; }
            return rtn_string;
        }

        /// <summary>
        /// 取得RANDOM序號
        /// </summary>
        /// <returns></returns>
        public string GetNewID()
        {
            // Returns the last string in the result of db.GETNEWID(). If the call yields no rows
            // or throws, the result is an empty string, so callers should check the length before
            // using it as a key.
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string ReturnID = "";
                try
                {
                    var q = from a in db.GETNEWID()
                            select a;
                    // The loop does not break, so if several rows come back, each overwrites
                    // ReturnID and only the final one is returned.
                    foreach (string rec in q)
                    {
                        ReturnID = rec;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return ReturnID;
            }
        }

        public String CopyRightLabel()
        {
            // A fixed notice string that does not depend on configuration or on the current year.
            return "cpossvr (C) 2021 PELVITIA TAIWAN LTD. All rights reserved.";
        }

        /// <summary>
        /// Looks up SYS_procdat by PROC_NAME and returns a cSYS_PROCDAT with all four fields preset
        /// to "". This lets callers test MsgId.Length to tell whether a row was found.
        /// </summary>
        public cSYS_PROCDAT GetProcText(string proc_name)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                var rec = new cSYS_PROCDAT();
                rec.MsgId = "";
                rec.PROC_NAME = "";
                rec.PROC_TEXT = "";
                rec.SYS_GROUP = "";
                try
                {
                    var re = (from a in db.SYS_procdat
                              where a.PROC_NAME == proc_name
                              select a);
                    // Every matching row overwrites the record, so the last match wins. Trim is
                    // called straight on each column, so a null column throws; the catch then
                    // keeps the fields copied so far and leaves the rest as "".
                    foreach (var q in re)
                    {
                        rec.MsgId = q.MsgId.Trim();
                        rec.PROC_NAME = q.PROC_NAME.Trim();
                        rec.PROC_TEXT = q.PROC_TEXT.Trim();
                        rec.SYS_GROUP = q.SYS_GROUP.Trim();
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }

        /// <summary>
        /// Returns 1 if SYS_usermenu has at least one row pairing this user with this PROC_NAME,
        /// and 0 otherwise. Query errors also return 0, so access is denied rather than granted
        /// when the database fails.
        /// </summary>
        public int CheckUserMenu(string userid, string proc_name)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rec = 0;
                try
                {
                    var q = from a in db.SYS_usermenu
                            where a.USER_ID == userid
                            && a.PROC_NAME == proc_name
                            select a;
                    // Breaks after the first row, so the count never goes above 1 however many
                    // duplicate menu rows exist. Callers can treat the result as a flag.
                    foreach (var rc in q) { rec++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }


        /// <summary>
        /// Existence flag (0 or 1) for a POS_ecrdat row with this ECR_NO, matched on the register
        /// number alone, whatever its floor.
        /// </summary>
        public int CheckEcrNo(string ecrno)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rec = 0;
                try
                {
                    var q = from a in db.POS_ecrdat
                            where a.ECR_NO == ecrno
                            select a;
                    foreach (var rc in q) { rec++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }

        }

        /// <summary>
        /// Same check as CheckEcrNo, but the row must also have ECR_FLOOR equal to comno. The same
        /// register number on a different ECR_FLOOR returns 0.
        /// </summary>
        public int CheckEcrNoNew(string ecrno,string comno)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rec = 0;
                try
                {
                    var q = from a in db.POS_ecrdat
                            where a.ECR_NO == ecrno && a.ECR_FLOOR == comno
                            select a;
                    foreach (var rc in q) { rec++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }

        }

        /// <summary>
        /// Passes a process name and status text to PUTSYSTEMSTATUS and returns the last integer it
        /// yields, or 0 if it yields nothing. GetPOS_ecrdat uses it to record its own exceptions,
        /// with the full exception text as PROC_STATUS.
        /// </summary>
        public int SystemStatusRecord(string PROC_NAME, string PROC_STATUS)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try
                {
                    var q = from a in db.PUTSYSTEMSTATUS(PROC_NAME, PROC_STATUS)
                            select a;
                    foreach (Nullable<int> rec in q)
                    {
                        // rec.Value throws on a null row value. The catch then keeps whatever rev
                        // held before, which is 0 if this was the first row.
                        rev = rec.Value;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }

        /// <summary>
        /// Forwards the five arguments unchanged to POS_收銀機鍵位設定 and returns its last integer
        /// result. It returns 0 both when the call yields nothing and when it throws, so 0 alone
        /// does not show that the call succeeded.
        /// </summary>
        public int SETPOSKEY(string MODE, string ECR_SERNO, string COMCODE, string ECR_NO, string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try
                {
                    var q = from a in db.POS_收銀機鍵位設定(MODE, ECR_SERNO, COMCODE, ECR_NO, USER_ID)
                            select a;
                    foreach (Nullable<int> rec in q)
                    {
                        rev = rec.Value;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }





        /// <summary>
        /// Gets CODE_TEXT for one CODE_ID from SYS_passwdoper. The last match wins, the value is
        /// not trimmed, and a missing row or an error gives "".
        /// </summary>
        public string GetSYS_PASSWDOPER(string CODE_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string rec = "";
                try
                {
                    var q = from a in db.SYS_passwdoper
                            where a.CODE_ID == CODE_ID
                            select a;
                    foreach (var q1 in q)
                    {
                        rec = q1.CODE_TEXT;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }



        //- 取得用戶資料
        public cPOS_passwd GetPOS_PASSWD(string USER_ID, string comcode)
        {
            // Matches on both USER_ID and comcode, so the same user ID under another comcode is
            // not found. All four output fields start as "", so an empty SALE_PID means no match.
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                var rec = new cPOS_passwd();
                rec.comcode = "";
                rec.USER_ID = "";
                rec.SALE_PID = "";
                rec.SALE_NAME = "";
                try
                {
                    var q = from a in db.POS_passwd
                            where a.USER_ID == USER_ID
                            && a.comcode == comcode
                            select a;
                    foreach (var r in q)
                    {
                        rec.comcode = r.comcode.Trim();
                        rec.USER_ID = r.USER_ID.Trim();
                        rec.SALE_PID = r.SALE_PID.Trim();
                        rec.SALE_NAME = r.SALE_NAME.Trim();
                        // Takes only the first matching row, unlike the lookups above where the
                        // last row wins.
                        break;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }

        }

        //- 檢查 銷售人代號 是否存在
        public int CheckSALE_PID(string SALE_PID)
        {
            // Returns 1 if any POS_passwd row has this SALE_PID, under any comcode, and 0
            // otherwise.
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rec = 0;
                try
                {
                    var q = from a in db.POS_passwd
                            where a.SALE_PID == SALE_PID
                            select a;
                    foreach (var rc in q) { rec++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }

        /// <summary>
        /// Existence flag for a POS_casherno row that pairs this register with this user ID. It
        /// returns 0 on a miss and on a query error alike.
        /// </summary>
        public int CheckPosLoginId(string ecrno, string user_id)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rec = 0;
                try
                {
                    var q = from a in db.POS_casherno
                            where a.ECR_NO == ecrno
                            && a.USER_ID == user_id
                            select a;
                    foreach (var rc in q) { rec++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }

        }

        //取SYS_USEDLEVEL
        public string GetSYS_USEDLEVEL(string LEVEL_KEY)
        {
            // Gets the level text for LEVEL_KEY from SYS_usedlevel, untrimmed. The last match
            // wins, and it returns "" when there is no row.
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string rec = "";
                try
                {
                    var q = from a in db.SYS_usedlevel
                            where a.LEVEL_KEY == LEVEL_KEY
                            select a;
                    foreach (var q1 in q)
                    {
                        rec = q1.LEVLE_TEXT;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }

        //取Y N
        public string GetSYS_YNflag(string CODE_ID)
        {
            // Gets the CODE_TEXT stored in SYS_YNflag for CODE_ID, untrimmed. It returns "" if the
            // code is unknown or the query fails.
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string rec = "";
                try
                {
                    var q = from a in db.SYS_YNflag
                            where a.CODE_ID == CODE_ID
                            select a;
                    foreach (var q1 in q)
                    {
                        rec = q1.CODE_TEXT;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }

        //取廠商
        public cSYS_VNDRDAT GetSYS_VNDRDAT(string VNDRNO)
        {
            // Returns the first SYS_vndrdat row for VNDRNO with all four name fields trimmed. If a
            // sub-vendor column is null, Trim throws and the catch leaves that field and the ones
            // after it as "".
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                var rvn = new cSYS_VNDRDAT();
                rvn.VNDRNO = "";
                rvn.VNDRNAME = "";
                rvn.VNDRNO_SUB = "";
                rvn.VNDRNAME_SUB = "";
                try
                {
                    var q = from a in db.SYS_vndrdat
                            where a.VNDRNO == VNDRNO
                            select a;
                    foreach (var q1 in q)
                    {
                        rvn.VNDRNO = q1.VNDRNO.Trim();
                        rvn.VNDRNAME = q1.VNDRNAME.Trim();
                        rvn.VNDRNO_SUB = q1.VNDRNO_SUB.Trim();
                        rvn.VNDRNAME_SUB = q1.VNDRNAME_SUB.Trim();
                        break;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rvn;
            }
        }

        /// <summary>
        /// Calls SYS_系統選單資料更新 with no arguments and returns its last integer result, or 0 if it
        /// yields nothing or throws.
        /// </summary>
        public int SYS_MENUUPD()
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try
                {
                    var q = from a in db.SYS_系統選單資料更新()
                            select a;
                    foreach (Nullable<int> rec in q)
                    {
                        rev = rec.Value;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }

        /// <summary>
        /// Same pattern as SYS_MENUUPD, but passes user_id to SYS_系統選單使用權限更新.
        /// </summary>
        public int SYS_MENUUPD2(String user_id)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try
                {
                    var q = from a in db.SYS_系統選單使用權限更新(user_id)
                            select a;
                    foreach (Nullable<int> rec in q)
                    {
                        rev = rec.Value;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }

        /// <summary>
        /// Builds a cPOS_ecrdat for one register number. Every string starts as "" and every date
        /// as the current time, so callers get a complete object even when no row exists.
        /// </summary>
        public cPOS_ecrdat GetPOS_ecrdat(string ECRNO)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                var cecr = new cPOS_ecrdat();
                cecr.MsgId = "";
                cecr.ECR_NO = "";
                cecr.ECR_OPER = "";
                cecr.ECR_FLOOR = "";
                cecr.ECR_MEMO = "";
                cecr.ECR_VER = "";
                cecr.ECR_IP = "";
                cecr.ECR_PW = 0;
                cecr.VNDRNO = "";
                cecr.VNDRNAME = "";
                cecr.VNDRNO_SUB = "";
                cecr.SUBNAME = "";
                cecr.COMCODE = "";
                cecr.SERVICEHOST = "";
                // The three date fields and CREATE_ID are never copied from the row below, so they
                // always keep these defaults.
                cecr.LOGIN_DT = DateTime.Now;
                cecr.LOGOUT_DT = DateTime.Now;
                cecr.CREATE_ID = "";
                cecr.CREATE_DT = DateTime.Now;

                try
                {
                    var q = from a in db.POS_ecrdat
                            where a.ECR_NO == ECRNO
                            select a;
                    foreach (var rec in q)
                    {
                        cecr.MsgId = TrimOrEmpty(rec.MsgId);
                        cecr.ECR_NO = TrimOrEmpty(rec.ECR_NO);
                        cecr.ECR_OPER = TrimOrEmpty(rec.ECR_OPER);
                        cecr.ECR_FLOOR = TrimOrEmpty(rec.ECR_FLOOR);
                        cecr.ECR_MEMO = TrimOrEmpty(rec.ECR_MEMO);
                        cecr.ECR_VER = TrimOrEmpty(rec.ECR_VER);
                        cecr.ECR_IP = TrimOrEmpty(rec.ECR_IP);
                        // Unlike the other fields, ECR_PW is read through .Value. A row with a
                        // null ECR_PW therefore throws here: fields up to ECR_IP stay copied, the
                        // rest keep their defaults, and the catch sends the exception text to
                        // SystemStatusRecord.
                        cecr.ECR_PW = Convert.ToInt32(rec.ECR_PW.Value);
                        cecr.VNDRNO = TrimOrEmpty(rec.VNDRNO);
                        cecr.VNDRNAME = TrimOrEmpty(rec.VNDRNAME);
                        cecr.VNDRNO_SUB = TrimOrEmpty(rec.VNDRNO_SUB);
                        cecr.SUBNAME = TrimOrEmpty(rec.SUBNAME);
                        cecr.COMCODE = TrimOrEmpty(rec.COMCODE);
                        cecr.SERVICEHOST = TrimOrEmpty(rec.SERVICEHOST);
                        break;
                    }
                }
                catch (Exception err) { SystemStatusRecord("GetPOS_ecrdat", err.ToString()); }
                return cecr;
            }

        }

        //- 將POSKEY DOWNLOAD到指定收銀機
        public ServiceResultStatus NEWPOS_POSKEY(string ECRNO)
        {
            // Starts the result as success with an empty message. It is replaced completely if the
            // register replies, or marked as failure with a message if something goes wrong.
            ServiceResultStatus wssrs = new ServiceResultStatus();
            wssrs.ServiceName = "NEWPOS_POSKEY";
            wssrs.ServiceMessage = "";
            wssrs.ServiceStatus = CONST_SUCCEED;
            // Resolves the register's address from POS_ecrdat first. Because GetPOS_ecrdat never
            // returns a null ECR_IP, the length test below is reliable even for unknown register
            // numbers.
            cPOS_ecrdat cecr = GetPOS_ecrdat(ECRNO);

            // A blank address covers both an unknown register and a known one with no address
            // stored. Either way no HTTP call is made and the failure message quotes the register
            // number.
            if (cecr.ECR_IP.Trim().Length > 0)
            {
                try
                {
                    MemoryStream msJson = new MemoryStream();
                    // Serializes the bare register number as a JSON string literal, so the body
                    // sent is the quoted number itself, not an object.
                    DataContractJsonSerializer jsSerializer = new DataContractJsonSerializer(typeof(String));
                    jsSerializer.WriteObject(msJson, ECRNO);
                    WebClient request = new WebClient();
                    request.Headers["Content-type"] = "application/json";
                    // Posts to the JsonSelectPOSKEY path on the register's address over plain
                    // HTTP. UploadData blocks until the register answers or the request fails, and
                    // any network or HTTP error lands in the catch as CONST_FAILURE.
                    byte[] retData = request.UploadData("http://" + cecr.ECR_IP + "/WEBPOS/JsonSelectPOSKEY", "POST", msJson.ToArray());

                    msJson.Close();
                    MemoryStream stream1 = new MemoryStream(retData);
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(ServiceResultStatus));
                    // The register's reply replaces wssrs as a whole, so ServiceName,
                    // ServiceMessage and ServiceStatus come from the remote side from here on. The
                    // values set above are not merged in.
                    wssrs = ser.ReadObject(stream1) as ServiceResultStatus;
                    stream1.Close();
                }
                catch (Exception err) { wssrs.ServiceMessage = err.ToString(); wssrs.ServiceStatus = CONST_FAILURE; }
            }
            else { wssrs.ServiceMessage = "無此機號位址資料(" + ECRNO + ")"; wssrs.ServiceStatus = CONST_FAILURE; }
            return wssrs;
        }

        //- 取指定收銀機銷售發票類別為被記錄的發票來源
        public ServiceResultStatus NEWPOS_HisSaleTrans(string ECRNO, string HISDATE)
        {
            ServiceResultStatus wssrs = new ServiceResultStatus();
            // This ServiceName is what callers see only on the failure paths. After a successful
            // call it is overwritten by the register's reply.
            wssrs.ServiceName = "NEWPOS_HisSaleTran";
            wssrs.ServiceMessage = "";
            wssrs.ServiceStatus = CONST_SUCCEED;
            cPOS_ecrdat cecr = GetPOS_ecrdat(ECRNO);

            if (cecr.ECR_IP.Trim().Length > 0)
            {
                try
                {
                    // Unlike NEWPOS_POSKEY, this call sends a cHisSaleTran object carrying both
                    // the register number and HISDATE. HISDATE is passed through as given, with no
                    // date parsing here.
                    cHisSaleTran hst = new cHisSaleTran();
                    hst.ECR_NO = ECRNO;
                    hst.SYS_DATE = HISDATE;

                    MemoryStream msJson = new MemoryStream();
                    DataContractJsonSerializer jsSerializer = new DataContractJsonSerializer(typeof(cHisSaleTran));
                    jsSerializer.WriteObject(msJson, hst);

                    WebClient request = new WebClient();
                    request.Headers["Content-type"] = "application/json";


                    // Posts to the JsonSelectTSQLHisSaleTran path on the same register address. As
                    // in NEWPOS_POSKEY, the reply is read as a ServiceResultStatus and replaces
                    // the local result.
                    byte[] retData = request.UploadData("http://" + cecr.ECR_IP + "/WEBPOS/JsonSelectTSQLHisSaleTran", "POST", msJson.ToArray());

                    msJson.Close();
                    MemoryStream stream1 = new MemoryStream(retData);
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(ServiceResultStatus));
                    wssrs = ser.ReadObject(stream1) as ServiceResultStatus;
                    stream1.Close();
                }
                catch (Exception err) { wssrs.ServiceMessage = err.ToString(); wssrs.ServiceStatus = CONST_FAILURE; }
            }
            else { wssrs.ServiceMessage = "無此機號位址資料(" + ECRNO + ")"; wssrs.ServiceStatus = CONST_FAILURE; }
            return wssrs;
        }

        /// <summary>
        /// Passes the register, date string, transaction count and company number to POS_發票查詢 and
        /// returns the last string it yields. Errors and empty results both give "".
        /// </summary>
        public string GetTranSaleDate(string ECRNO, string SYS_DATE, int TRN_COUNT, string COMNO)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string rev = "";
                try
                {

                    var q = from a in db.POS_發票查詢(ECRNO, SYS_DATE, TRN_COUNT, COMNO) select a;
                    foreach (string rec in q)
                    {
                        rev = rec;
                    }
                }
                catch (Exception err) { err.ToString();  }
                return rev;
            }
        }

        /// <summary>
        /// Starts at CONST_SUCCEED, so a call to POS_作廢發票存檔 that returns no rows counts as success
        /// (0). Only a thrown exception forces CONST_FAILURE.
        /// </summary>
        public int rtnInvoiceSave(string MODE, string ECR_NO, string SYS_DATE, int TRN_COUNT, string COMNO)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = CONST_SUCCEED;
                try
                {
                    var q = from a in db.POS_作廢發票存檔(MODE, ECR_NO, SYS_DATE, TRN_COUNT, COMNO) select a;
                    foreach (Nullable<int> rec in q)
                    {
                        rev = rec.Value;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                    // An exception overrides any value already read, so a null in a later row
                    // turns the whole result into failure.
                    rev = CONST_FAILURE;
                }
                return rev;
            }
        }





        /// <summary>
        /// Looks up SYS_empdat where EMPNO equals the given user ID and takes the first row. MsgId,
        /// EMPKIND, EMPNO and EMPNAME are trimmed directly, so a null in any of them throws and the
        /// remaining fields stay "".
        /// </summary>
        public cSYS_empdat GetSYS_EMPDAT(string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                var rec = new cSYS_empdat();
                rec.MsgId = "";
                rec.EMPKIND = "";
                rec.EMPNO = "";
                rec.VNDRNO = "";
                rec.EMPNAME = "";
                try
                {
                    var q = from a in db.SYS_empdat
                            where a.EMPNO == USER_ID
                            select a;
                    foreach (var r in q)
                    {
                        rec.MsgId = r.MsgId.Trim();
                        rec.EMPKIND = r.EMPKIND.Trim();
                        rec.EMPNO = r.EMPNO.Trim();
                        // Only VNDRNO goes through TrimOrEmpty, so a null vendor number becomes ""
                        // instead of aborting the copy.
                        rec.VNDRNO = TrimOrEmpty(r.VNDRNO);
                        rec.EMPNAME = r.EMPNAME.Trim();
                        break;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }

        }


        //- 檢查POS_FOODGROUP
        public int checkPOS_FOODGROUP(string VNDRNO, string FOODGROUP)
        {
            // Returns 1 if POS_foodgroup has a row with this vendor number and food group, and 0
            // otherwise.
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rec = 0;
                try
                {
                    var q = from a in db.POS_foodgroup
                            where a.FG_VNDRNO == VNDRNO
                             && a.FG_NO == FOODGROUP
                            select a;
                    foreach (var rc in q) { rec++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }

        //- 氣象局資料
        public List<WcfCWB> JsonSelectCWB(WcfCWB CWB)
        {
            // Always returns a non-empty list when a failure occurs: either the feed items, or a
            // single placeholder entry whose four text fields read 無法取得氣象資料. The input's area and
            // url are copied into every entry.
            List<WcfCWB> wcwblist = new List<WcfCWB>();

            try
            {
                // Changes the certificate callback for the whole process, not only for this
                // request. The lambda accepts a certificate only when there are no SSL policy
                // errors, and it affects every later HTTPS call made through ServicePointManager
                // in the application.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
                // Also process-wide. It replaces the allowed protocols with TLS 1.0, 1.1 and 1.2
                // for all later connections.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                XmlDocument doc = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external DTDs or entities
                // referenced by the feed.
                doc.XmlResolver = null;
                // Each known area name picks its own RSS feed file. Matching is exact string
                // equality, so a variant spelling such as 台北市 instead of 臺北市 does not match and
                // falls through to the final else, which loads the same feed as 高雄市.
                if      (CWB.area == "基隆市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_03.xml"); }
                else if (CWB.area == "臺北市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_01.xml"); }
                else if (CWB.area == "新北市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_04.xml"); }
                else if (CWB.area == "臺中市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_08.xml"); }
                else if (CWB.area == "臺南市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_13.xml"); }
                else if (CWB.area == "高雄市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_02.xml"); }
                else if (CWB.area == "桃園縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_05.xml"); }
                else if (CWB.area == "新竹縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_06.xml"); }
                else if (CWB.area == "新竹市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_14.xml"); }
                else if (CWB.area == "苗栗縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_07.xml"); }
                else if (CWB.area == "彰化縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_09.xml"); }
                else if (CWB.area == "南投縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_10.xml"); }
                else if (CWB.area == "雲林縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_11.xml"); }
                else if (CWB.area == "嘉義縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_12.xml"); }
                else if (CWB.area == "嘉義市") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_16.xml"); }
                else if (CWB.area == "屏東縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_15.xml"); }
                else if (CWB.area == "台東縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_19.xml"); }
                else if (CWB.area == "花蓮縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_18.xml"); }
                else if (CWB.area == "宜蘭縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_17.xml"); }
                else if (CWB.area == "澎湖縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_20.xml"); }
                else if (CWB.area == "金門縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_21.xml"); }
                else if (CWB.area == "連江縣") { doc.Load("http://www.cwb.gov.tw/rss/forecast/36_22.xml"); }
                else doc.Load("http://www.cwb.gov.tw/rss/forecast/36_02.xml");

                // Reads only the item elements under rss/channel. Channel-level fields such as the
                // feed title are ignored.
                foreach (XmlNode node in doc.SelectNodes("/rss/channel/item"))
                {
                    // The check skips empty item elements. An item that has children but lacks
                    // title, link, description or pubDate makes SelectSingleNode return null, and
                    // the InnerText call then throws.
                    if (node.HasChildNodes)
                    {
                        WcfCWB wcwb = new WcfCWB();
                        wcwb.area = CWB.area;
                        wcwb.url = CWB.url;
                        wcwb.title = node.SelectSingleNode("title").InnerText;
                        wcwb.link = node.SelectSingleNode("link").InnerText;
                        wcwb.description = node.SelectSingleNode("description").InnerText;
                        wcwb.pubDate = node.SelectSingleNode("pubDate").InnerText;
                        wcwblist.Add(wcwb);
                    }
                }
            }
            catch (Exception)
            {
                // This placeholder is appended to whatever was already collected. A failure
                // partway through therefore returns the earlier items followed by one error entry,
                // not the error entry alone.
                WcfCWB wcwb = new WcfCWB();
                wcwb.area = CWB.area;
                wcwb.url = CWB.url;
                wcwb.title = "無法取得氣象資料";
                wcwb.link = "無法取得氣象資料";
                wcwb.description = "無法取得氣象資料";
                wcwb.pubDate = "無法取得氣象資料";
                wcwblist.Add(wcwb);
            }

            return wcwblist;
        }

        //- 測試網路連線
        public Boolean IsConnectedToInternet(string hostName)
        {
            // Sends one ICMP echo to hostName. The result tells only that this host answered ping,
            // and hosts that block ICMP report false even when reachable.
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            try
            {
                // The timeout is 3000 ms. An unresolvable host name throws, which the empty catch
                // turns into false, and any status other than Success also gives false.
                System.Net.NetworkInformation.PingReply pingReply = ping.Send(hostName, 3000);

                if (pingReply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    return true;
            }
            catch { }
            return false;
        }







        /// <summary>
        /// Only CLASS_NO is read from the argument. The returned object is new, with the last
        /// matching row's trimmed values, or "" fields when nothing matches.
        /// </summary>
        public STK_CLASS getSTK_CLASS(STK_CLASS STK_CLASS)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                var s1 = new STK_CLASS();
                s1.MsgId = "";
                s1.CLASS_NO = "";
                s1.CLASS_NAME = "";
                try
                {
                    var q = from a in db.STK_CLASS
                            where a.CLASS_NO == STK_CLASS.CLASS_NO
                            select a;
                    foreach (var r in q)
                    {
                        s1.MsgId = r.MsgId.Trim();
                        s1.CLASS_NO = r.CLASS_NO.Trim();
                        s1.CLASS_NAME = r.CLASS_NAME.Trim();
                    }
                }
                catch (Exception err) { err.ToString(); }
                return s1;
            }
        }


        /// <summary>
        /// Passes the five WcfOLAPLOG fields to TSQL_OLAPLOG and returns the last string it yields.
        /// The result is "" when nothing is returned or the call throws.
        /// </summary>
        public string rwOLAPLOG(WcfOLAPLOG rec)
        {
            string rd = "";
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                try
                {
                    var q = from a in db.TSQL_OLAPLOG(rec.Type, rec.LoginUserId, rec.Sel, rec.Area, rec.AreaIndex) select a;
                    foreach (string rev in q)
                    {
                        rd = rev;
                    }
                    return rd;
                }
                catch (Exception err) { err.ToString(); return rd; }
            }
        }

        /// <summary>
        /// Same shape as rwOLAPLOG, but calls TSQL_OLAPSTD with the same five fields.
        /// </summary>
        public string rOLAPSTD(WcfOLAPLOG rec)
        {
            string rd = "";
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                try
                {
                    var q = from a in db.TSQL_OLAPSTD(rec.Type, rec.LoginUserId, rec.Sel, rec.Area, rec.AreaIndex) select a;
                    foreach (string rev in q)
                    {
                        rd = rev;
                    }
                    return rd;
                }
                catch (Exception err) { err.ToString(); return rd; }
            }
        }

        /// <summary>
        /// Returns the NO_STORE of the user's SYS_userdat row without checking the store type,
        /// unlike GetUserNO_STORE. Nothing here is inside a try, so database errors propagate to
        /// the caller.
        /// </summary>
        public string GetUser2NO_STORE(string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_userdat rec = new cSYS_userdat();

                rec.MsgId = string.Empty;
                rec.USER_ID = string.Empty;
                rec.USER_PASSWD = string.Empty;
                rec.USER_NAME = string.Empty;
                rec.USER_DEPT = string.Empty;
                rec.USER_MEMO = string.Empty;
                rec.USER_PREM = 0;
                rec.CREATE_ID = string.Empty;
                rec.CREATE_DT = DateTime.Now;
                rec.NO_STORE = string.Empty;

                string rd = string.Empty;

                // This user lookup is repeated in the next four methods. The last matching row
                // wins, and USER_PREM and CREATE_DT are read through .Value, so a null in either
                // column throws out of the method.
                var q = from db1 in db.SYS_userdat
                        where db1.USER_ID == USER_ID
                        select db1;

                foreach (SYS_userdat val in q)
                {
                    rec.MsgId = val.MsgId;
                    rec.USER_ID = val.USER_ID;
                    rec.USER_PASSWD = val.USER_PASSWD;
                    rec.USER_NAME = val.USER_NAME;
                    rec.USER_DEPT = val.USER_DEPT;
                    rec.USER_MEMO = val.USER_MEMO;
                    rec.USER_PREM = Convert.ToInt32(val.USER_PREM.Value);
                    rec.CREATE_ID = val.CREATE_ID;
                    rec.CREATE_DT = val.CREATE_DT.Value;
                    rec.NO_STORE = val.NO_STORE;
                }

                // A non-empty MsgId is the only signal that a user row was found. With no row, rd
                // stays "".
                if (rec.MsgId.Length > 0)
                {
                    rd = rec.NO_STORE;
                }
                return rd;
            }
        }

        /// <summary>
        /// Resolves the user's store, then returns "" when that store's TYPE_STORE is "1" and the
        /// store number otherwise. The user lookup is outside the try, and only the store lookup is
        /// guarded.
        /// </summary>
        public string GetUserNO_STORE(string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_userdat rec = new cSYS_userdat();
                rec.MsgId = string.Empty;
                rec.USER_ID = string.Empty;
                rec.USER_PASSWD = string.Empty;
                rec.USER_NAME = string.Empty;
                rec.USER_DEPT = string.Empty;
                rec.USER_MEMO = string.Empty;
                rec.USER_PREM = 0;
                rec.CREATE_ID = string.Empty;
                rec.CREATE_DT = DateTime.Now;
                rec.NO_STORE = string.Empty;

                string rev = string.Empty;
                string rd = string.Empty;

                var q = from db1 in db.SYS_userdat
                        where db1.USER_ID == USER_ID
                        select db1;

                foreach (SYS_userdat val in q)
                {
                    rec.MsgId = val.MsgId;
                    rec.USER_ID = val.USER_ID;
                    rec.USER_PASSWD = val.USER_PASSWD;
                    rec.USER_NAME = val.USER_NAME;
                    rec.USER_DEPT = val.USER_DEPT;
                    rec.USER_MEMO = val.USER_MEMO;
                    rec.USER_PREM = Convert.ToInt32(val.USER_PREM.Value);
                    rec.CREATE_ID = val.CREATE_ID;
                    rec.CREATE_DT = val.CREATE_DT.Value;
                    rec.NO_STORE = val.NO_STORE;
                }

                if (rec.MsgId.Length > 0)
                {
                    try
                    {
                        // Looks up the user's store by NO_STORE. If several rows share the number,
                        // the last one's TYPE_STORE decides.
                        var q2 = from a in db.POS_storedat
                                 where a.NO_STORE == rec.NO_STORE
                                 select a;

                        foreach (POS_storedat v in q2)
                        {
                            rev = v.TYPE_STORE.Trim();
                        }

                        // For example, a store with TYPE_STORE "1" gives "", and a store with type
                        // "2" gives the user's NO_STORE. If no store row exists, rev is still "",
                        // so the user's NO_STORE is returned.
                        if (rev=="1") { rd = ""; }
                        else { rd = rec.NO_STORE; }
                    }
                    catch (Exception err) { err.ToString(); }
                }
                return rd;
            }
        }

        /// <summary>
        /// The opposite of GetUserNO_STORE: it returns the store number only when that store's
        /// TYPE_STORE is "1", and "" otherwise.
        /// </summary>
        public string GetUserNO_STORE_HQ(string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_userdat rec = new cSYS_userdat();
                rec.MsgId = string.Empty;
                rec.USER_ID = string.Empty;
                rec.USER_PASSWD = string.Empty;
                rec.USER_NAME = string.Empty;
                rec.USER_DEPT = string.Empty;
                rec.USER_MEMO = string.Empty;
                rec.USER_PREM = 0;
                rec.CREATE_ID = string.Empty;
                rec.CREATE_DT = DateTime.Now;
                rec.NO_STORE = string.Empty;

                string rev = string.Empty;
                string rd = string.Empty;

                var q = from db1 in db.SYS_userdat
                        where db1.USER_ID == USER_ID
                        select db1;

                foreach (SYS_userdat val in q)
                {
                    rec.MsgId = val.MsgId;
                    rec.USER_ID = val.USER_ID;
                    rec.USER_PASSWD = val.USER_PASSWD;
                    rec.USER_NAME = val.USER_NAME;
                    rec.USER_DEPT = val.USER_DEPT;
                    rec.USER_MEMO = val.USER_MEMO;
                    rec.USER_PREM = Convert.ToInt32(val.USER_PREM.Value);
                    rec.CREATE_ID = val.CREATE_ID;
                    rec.CREATE_DT = val.CREATE_DT.Value;
                    rec.NO_STORE = val.NO_STORE;
                }

                if (rec.MsgId.Length > 0)
                {
                    try
                    {
                        var q2 = from a in db.POS_storedat
                                 where a.NO_STORE == rec.NO_STORE
                                 select a;

                        foreach (POS_storedat v in q2)
                        {
                            rev = v.TYPE_STORE.Trim();
                        }

                        // If no matching store row exists, rev stays "" and this method returns
                        // "". So a dangling store number gives "" here but the store number from
                        // GetUserNO_STORE.
                        if (rev == "1") 
                        {
                            rd = rec.NO_STORE; 
                        }
                        else 
                        { 
                            rd = ""; 
                        }
                    }
                    catch (Exception err) { err.ToString(); }
                }
                return rd;
            }
        }

        /// <summary>
        /// Returns the trimmed NM_STORE of the user's store, found through the user's NO_STORE. It
        /// returns "" when the user or the store is missing.
        /// </summary>
        public string GetUserNM_STORE(string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_userdat rec = new cSYS_userdat();
                rec.MsgId = string.Empty;
                rec.USER_ID = string.Empty;
                rec.USER_PASSWD = string.Empty;
                rec.USER_NAME = string.Empty;
                rec.USER_DEPT = string.Empty;
                rec.USER_MEMO = string.Empty;
                rec.USER_PREM = 0;
                rec.CREATE_ID = string.Empty;
                rec.CREATE_DT = DateTime.Now;
                rec.NO_STORE = string.Empty;
                string rd = string.Empty;

                var q = from db1 in db.SYS_userdat
                        where db1.USER_ID == USER_ID
                        select db1;

                foreach (SYS_userdat val in q)
                {
                    rec.MsgId = val.MsgId;
                    rec.USER_ID = val.USER_ID;
                    rec.USER_PASSWD = val.USER_PASSWD;
                    rec.USER_NAME = val.USER_NAME;
                    rec.USER_DEPT = val.USER_DEPT;
                    rec.USER_MEMO = val.USER_MEMO;
                    rec.USER_PREM = Convert.ToInt32(val.USER_PREM.Value);
                    rec.CREATE_ID = val.CREATE_ID;
                    rec.CREATE_DT = val.CREATE_DT.Value;
                    rec.NO_STORE = val.NO_STORE;
                }

                if (rec.MsgId.Length > 0)
                {
                    try
                    {
                        var q2 = from a in db.POS_storedat
                                 where a.NO_STORE == rec.NO_STORE
                                 select a;

                        foreach (POS_storedat v in q2)
                        {
                            rd = v.NM_STORE.Trim();
                        }
                    }
                    catch (Exception err) { err.ToString(); }
                }
                return rd;
            }
        }

        /// <summary>
        /// Returns the trimmed TYPE_STORE of the user's store, or "" when the user or store is
        /// missing. This is the raw value that GetUserNO_STORE and GetUserNO_STORE_HQ compare with
        /// "1".
        /// </summary>
        public string GetUserTYPE_STORE(string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_userdat rec = new cSYS_userdat();
                rec.MsgId = string.Empty;
                rec.USER_ID = string.Empty;
                rec.USER_PASSWD = string.Empty;
                rec.USER_NAME = string.Empty;
                rec.USER_DEPT = string.Empty;
                rec.USER_MEMO = string.Empty;
                rec.USER_PREM = 0;
                rec.CREATE_ID = string.Empty;
                rec.CREATE_DT = DateTime.Now;
                rec.NO_STORE = string.Empty;

                string rd = string.Empty;

                var q = from db1 in db.SYS_userdat
                        where db1.USER_ID == USER_ID
                        select db1;

                foreach (SYS_userdat val in q)
                {
                    rec.MsgId = val.MsgId;
                    rec.USER_ID = val.USER_ID;
                    rec.USER_PASSWD = val.USER_PASSWD;
                    rec.USER_NAME = val.USER_NAME;
                    rec.USER_DEPT = val.USER_DEPT;
                    rec.USER_MEMO = val.USER_MEMO;
                    rec.USER_PREM = Convert.ToInt32(val.USER_PREM.Value);
                    rec.CREATE_ID = val.CREATE_ID;
                    rec.CREATE_DT = val.CREATE_DT.Value;
                    rec.NO_STORE = val.NO_STORE;
                }

                if (rec.MsgId.Length > 0)
                {
                    try
                    {
                        var q2 = from a in db.POS_storedat
                                 where a.NO_STORE == rec.NO_STORE
                                 select a;

                        foreach (POS_storedat v in q2)
                        {
                            rd = v.TYPE_STORE.Trim();
                        }
                    }
                    catch (Exception err) { err.ToString(); }
                }
                return rd;
            }
        }

        /// <summary>
        /// Returns the trimmed ID_OFFICE of the user's store. A null ID_OFFICE makes Trim throw,
        /// and the catch leaves "".
        /// </summary>
        public string GetUserID_OFFICE(string USER_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_userdat rec = new cSYS_userdat();
                rec.MsgId = string.Empty;
                rec.USER_ID = string.Empty;
                rec.USER_PASSWD = string.Empty;
                rec.USER_NAME = string.Empty;
                rec.USER_DEPT = string.Empty;
                rec.USER_MEMO = string.Empty;
                rec.USER_PREM = 0;
                rec.CREATE_ID = string.Empty;
                rec.CREATE_DT = DateTime.Now;
                rec.NO_STORE = string.Empty;

                string rd = string.Empty;

                var q = from db1 in db.SYS_userdat
                        where db1.USER_ID == USER_ID
                        select db1;

                foreach (SYS_userdat val in q)
                {
                    rec.MsgId = val.MsgId;
                    rec.USER_ID = val.USER_ID;
                    rec.USER_PASSWD = val.USER_PASSWD;
                    rec.USER_NAME = val.USER_NAME;
                    rec.USER_DEPT = val.USER_DEPT;
                    rec.USER_MEMO = val.USER_MEMO;
                    rec.USER_PREM = Convert.ToInt32(val.USER_PREM.Value);
                    rec.CREATE_ID = val.CREATE_ID;
                    rec.CREATE_DT = val.CREATE_DT.Value;
                    rec.NO_STORE = val.NO_STORE;
                }

                if (rec.MsgId.Length > 0)
                {
                    try
                    {
                        var q2 = from a in db.POS_storedat
                                 where a.NO_STORE == rec.NO_STORE
                                 select a;

                        foreach (POS_storedat v in q2)
                        {
                            rd = v.ID_OFFICE.Trim();
                        }
                    }
                    catch (Exception err) { err.ToString(); }
                }
                return rd;
            }
        }

        /// <summary>
        /// Returns 1 if SYS_factory has a row with exactly this UNIT_NAME, and 0 otherwise,
        /// including on query errors.
        /// </summary>
        public int CheckUnitExist(string unit_name)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try 
                {
                    var q = from a in db.SYS_factory
                            where a.UNIT_NAME == unit_name
                        select a;
                    foreach (var rec in q){ rev++; break;}
                }
                catch(Exception err){err.ToString();}
                return rev;
            }
        }

        /// <summary>
        /// Checks an eight-digit company number. Each digit is multiplied by its weight, the two
        /// digits of each product are added, and the sum must end in 0. The input must be at least
        /// eight characters and its first eight must be digits: otherwise Substring or int.Parse
        /// throws, and there is no catch here.
        /// </summary>
        public bool checkCompanyNo(string arg_CompanyNo)
        {
            // One weight for each of the eight digit positions. Only position 7 has weight 4, so
            // only a 7 there gives a product of 28, whose digits add to 10.
            int[] intCoef = new int[]{ 1, 2, 1, 2, 1, 2, 4, 1 };
            int intSum = 0;
            for (int i = 0; i < intCoef.Length; i++)
            {
                // Adding tens and units collapses each product to one number. For example, 6 × 2 =
                // 12 becomes 1 + 2 = 3, and 7 × 4 = 28 becomes 2 + 8 = 10.
                int intMultiple = int.Parse(arg_CompanyNo.Substring(i, 1)) * intCoef[i];
                int intQuotient = intMultiple / 10;
                int intResidue = intMultiple % 10;
                int intMode = intQuotient + intResidue;//個位數與十位數之和
                // A digit sum of 10 is counted as 1. Worked example for 12345675: the products 1,
                // 4, 3, 8, 5, 12, 28, 5 give 1 + 4 + 3 + 8 + 5 + 3 + 1 + 5 = 30, and 30 % 10 == 0,
                // so it is valid. For 12345676 the sum is 31, which still passes because the
                // seventh digit is 7 and 31 % 10 == 1.
                intSum += intMode == 10 ? 1 : intMode;
            }

            // 第7碼為7時, 其積28的和10可算作1或0
            return (intSum % 10 == 0) || (arg_CompanyNo.Substring(6, 1) == "7" && intSum % 10 == 1);
        }

        /// <summary>
        /// Gets a sequence number from DOC_取請修編號 and formats it as PR, then the current four-digit
        /// year, then the number zero-padded to at least five digits. For example, 42 gives PR
        /// followed by the year and 00042. It returns "" when the call yields nothing, yields only
        /// values of 0 or less, or throws.
        /// </summary>
        public string GetRP_UID()
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string sd = string.Empty;
                try 
                {
                    var q = from a in db.DOC_取請修編號() select a;
                    foreach (Nullable<Int32> rec in q)
                    {
                        if (rec.Value > 0)
                        {
                            // Values above 99999 are not cut to five digits; the ID simply grows
                            // longer. The year comes from this server's clock, not from the
                            // database.
                            sd = string.Format("PR{0}{1:00000}", DateTime.Now.Year, rec.Value);
                        }
                    }
                }catch(Exception err) { err.ToString(); }
                return sd;
            }
        }

        /// <summary>
        /// Gets CLASS_NAME for CLASS_NO from SYS_repairptype, untrimmed. The last match wins, and
        /// it returns "" when there is none.
        /// </summary>
        public string GetRP_TYPE(string CLASS_NO)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string rec = "";
                try
                {
                    var q = from a in db.SYS_repairptype
                            where a.CLASS_NO == CLASS_NO
                            select a;
                    foreach (var q1 in q)
                    {
                        rec = q1.CLASS_NAME;
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rec;
            }
        }

        /// <summary>
        /// Returns 1 if POS_BUDGET already has a row for this store and SALE_DATE, and 0 otherwise.
        /// The date comparison is exact, including the time part, so a SALE_DATE with a time of day
        /// matches only rows stored with that same time.
        /// </summary>
        public int CheckBUDGETExist(string NO_STORE,DateTime SALE_DATE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try
                {
                    var q = from a in db.POS_BUDGET
                            where a.NO_STORE == NO_STORE
                            && a.SALE_DATE == SALE_DATE
                            select a;
                    foreach (var rec in q) { rev++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }

        /// <summary>
        /// Passes the store, date range, amount and creator to TSQL_目標業績 and returns its last
        /// integer result. It returns CONST_SUCCEED if the call yields nothing and CONST_FAILURE if
        /// it throws.
        /// </summary>
        public int wrPOS_BUDGET(string STORE_NO,DateTime BEGDT, DateTime ENDDT, int SALE_AMT, string CREATE_ID)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = CONST_SUCCEED;
                try
                {
                    var q = from a in db.TSQL_目標業績(STORE_NO, BEGDT, ENDDT, SALE_AMT, CREATE_ID) select a;
                    foreach (Nullable<int> rec in q)
                    {
                        rev = rec.Value;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                    rev = CONST_FAILURE;
                }
                return rev;
            }
        }

        /// <summary>
        /// Passes PUBLICKEY and MIXKEY to SYS_CAPTCHA and returns the last string it yields, or ""
        /// on no result or on an error.
        /// </summary>
        public string GetCAPTCHA(WcfCAPTCHA CAPTCHA)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                string rev = string.Empty;

                try
                {
                    var q = from a in db.SYS_CAPTCHA(CAPTCHA.PUBLICKEY, CAPTCHA.MIXKEY) 
                            select a;
                    foreach (string rec in q){ rev = rec;}
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }

        /// <summary>
        /// Passes USER_ID and USER_PASSWD to SYS_帳號密碼更新 as given; no hashing or encryption happens
        /// in this method. The result is the call's integer return value as text.
        /// </summary>
        public string UDPASSWD(cSYS_userdat SYS_USERDAT)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                // Starts as the text "1", so a call that throws or returns no rows reports
                // failure. Unlike rtnInvoiceSave, an empty result does not count as success.
                string rev = CONST_FAILURE.ToString();
                try 
                {
                    var q = from a in db.SYS_帳號密碼更新(SYS_USERDAT.USER_ID, SYS_USERDAT.USER_PASSWD) select a;
                    foreach (Nullable<int> rec in q)
                    {
                        rev = rec.Value.ToString();
                    }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }

        /// <summary>
        /// Encrypts UTF-8 text with AES and returns Base64. The key and IV are derived only from
        /// CryptoKey, so the same text and key always give the same output. It returns null instead
        /// of throwing on any failure, for example when SourceStr is null.
        /// </summary>
        public string aesEncryptBase64(string SourceStr, string CryptoKey)
        {
            string doStr = "";
            try
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
                MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
                SHA256CryptoServiceProvider SHA256 = new SHA256CryptoServiceProvider();
                // SHA-256 of the key text gives 32 bytes, which sets a 256-bit AES key. MD5 of the
                // same text gives 16 bytes, exactly one AES block, which is used as the IV.
                // aesDecryptBase64 must derive both in the same way to reverse the result.
                byte[] SHA256Data = SHA256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(CryptoKey));
                byte[] MD5Data = MD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(CryptoKey));

                // The provider's defaults of CBC mode with PKCS7 padding are left unchanged. The
                // output is therefore always a whole number of 16-byte blocks: for example, 5
                // input bytes pad to 16, which Base64 shows as 24 characters.
                aes.Key = SHA256Data;
                aes.IV = MD5Data;
                byte[] source = System.Text.Encoding.UTF8.GetBytes(SourceStr); //SourceStr是傳入的原始資料
                using (MemoryStream Memory = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(Memory, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(source, 0, source.Length);
                        // FlushFinalBlock writes the padded last block into Memory. Reading Memory
                        // before this call would leave the final block out of the ciphertext.
                        crypto.FlushFinalBlock();
                        doStr = Convert.ToBase64String(Memory.ToArray());
                    }
                }
            }
            catch (Exception)
            {
                // Failure is reported as null, not as an empty string, so callers must check for
                // null. The earlier "" value is never returned on this path.
                doStr = null;
            }
            return doStr;
        }

        /// <summary>
        /// Reverses aesEncryptBase64 by deriving the same key and IV from CryptoKey. The result is
        /// null for input that is not valid Base64, for a different key, or for corrupted data,
        /// because the padding check in FlushFinalBlock then throws.
        /// </summary>
        public string aesDecryptBase64(string SourceStr,string CryptoKey)
        {
            string doStr = "";
            try
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
                MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
                SHA256CryptoServiceProvider SHA256 = new SHA256CryptoServiceProvider();
                byte[] SHA256Data = SHA256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(CryptoKey));
                byte[] MD5Data = MD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(CryptoKey));

                aes.Key = SHA256Data;
                aes.IV = MD5Data;
                // The Base64 decoding happens inside the try, so malformed input is turned into
                // null here rather than reaching the caller as a FormatException.
                byte[] source = Convert.FromBase64String(SourceStr); //SourceStr是傳入的密文資料
                using (MemoryStream Memory = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(Memory, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(source, 0, source.Length);
                        crypto.FlushFinalBlock();
                        doStr = System.Text.Encoding.UTF8.GetString(Memory.ToArray());
                    }
                }
            }
            catch (Exception)
            {
                // As with encryption, null is the only failure signal. A valid ciphertext of empty
                // text decrypts to "".
                doStr = null;
            }
            return doStr;
        }

        /// <summary>
        /// Same pattern as rwOLAPLOG, but calls TSQL_PAGELOG. Together with rwOLAPLOG and rOLAPSTD
        /// it shares the WcfOLAPLOG argument shape.
        /// </summary>
        public string rwPAGELOG(WcfOLAPLOG rec)
        {
            string rd = "";
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                try
                {
                    var q = from a in db.TSQL_PAGELOG(rec.Type, rec.LoginUserId, rec.Sel, rec.Area, rec.AreaIndex) select a;
                    foreach (string rev in q)
                    {
                        rd = rev;
                    }
                    return rd;
                }
                catch (Exception err) { err.ToString(); return rd; }
            }
        }

        /// <summary>
        /// Gets KEY_TEXT for one KEY_ID from SYS_storetype. The value is copied untrimmed, the last
        /// match wins, and both fields stay "" when nothing matches. The next six methods follow
        /// the same pattern on their own tables.
        /// </summary>
        public cSYS_STORETYPE GetTYPE_STORE(cSYS_STORETYPE SYS_STORETYPE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STORETYPE rec = new cSYS_STORETYPE();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storetype
                            where a.KEY_ID == SYS_STORETYPE.KEY_ID
                            select a;
                    foreach (SYS_storetype rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
        /// <summary>
        /// Gets the KEY_ID and KEY_TEXT pair from SYS_storefgareabase. The reply keeps both fields
        /// "" if no row has the given KEY_ID.
        /// </summary>
        public cSYS_STOREFG_AREABASE GetSTOREFG_AREABASE(cSYS_STOREFG_AREABASE SYS_STOREFG_AREABASE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STOREFG_AREABASE rec = new cSYS_STOREFG_AREABASE();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storefgareabase
                            where a.KEY_ID == SYS_STOREFG_AREABASE.KEY_ID
                            select a;
                    foreach (SYS_storefgareabase rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }        
        /// <summary>
        /// Gets the KEY_ID and KEY_TEXT pair from SYS_storeiddep. The last match wins, and values
        /// are not trimmed.
        /// </summary>
        public cSYS_STOREID_DEP GetSTOREID_DEP(cSYS_STOREID_DEP SYS_STOREID_DEP)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STOREID_DEP rec = new cSYS_STOREID_DEP();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storeiddep
                            where a.KEY_ID == SYS_STOREID_DEP.KEY_ID
                            select a;
                    foreach (SYS_storeiddep rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
        /// <summary>
        /// Gets the KEY_ID and KEY_TEXT pair from SYS_storefgstore. It returns "" fields on a miss
        /// or an error.
        /// </summary>
        public cSYS_STOREFG_STORE GetSTOREFG_STORE(cSYS_STOREFG_STORE SYS_STOREFG_STORE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STOREFG_STORE rec = new cSYS_STOREFG_STORE();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storefgstore
                            where a.KEY_ID == SYS_STOREFG_STORE.KEY_ID
                            select a;
                    foreach (SYS_storefgstore rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
        /// <summary>
        /// Gets the KEY_ID and KEY_TEXT pair from SYS_storefgord for the given KEY_ID.
        /// </summary>
        public cSYS_STOREFG_ORD GetSTOREFG_ORD(cSYS_STOREFG_ORD SYS_STOREFG_ORD)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STOREFG_ORD rec = new cSYS_STOREFG_ORD();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storefgord
                            where a.KEY_ID == SYS_STOREFG_ORD.KEY_ID
                            select a;
                    foreach (SYS_storefgord rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
        /// <summary>
        /// Gets the KEY_ID and KEY_TEXT pair from SYS_storefgtaxstore for the given KEY_ID.
        /// </summary>
        public cSYS_STOREFG_TAXSTORE GetSTOREFG_TAXSTORE(cSYS_STOREFG_TAXSTORE SYS_STOREFG_TAXSTORE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STOREFG_TAXSTORE rec = new cSYS_STOREFG_TAXSTORE();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storefgtaxstore
                            where a.KEY_ID == SYS_STOREFG_TAXSTORE.KEY_ID
                            select a;
                    foreach (SYS_storefgtaxstore rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
        /// <summary>
        /// Gets the KEY_ID and KEY_TEXT pair from SYS_storefgdistype for the given KEY_ID.
        /// </summary>
        public cSYS_STOREFG_DISTYPE GetSTOREFG_DISTYPE(cSYS_STOREFG_DISTYPE SYS_STOREFG_DISTYPE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STOREFG_DISTYPE rec = new cSYS_STOREFG_DISTYPE();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storefgdistype
                            where a.KEY_ID == SYS_STOREFG_DISTYPE.KEY_ID
                            select a;
                    foreach (SYS_storefgdistype rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
        /// <summary>
        /// Gets the KEY_ID and KEY_TEXT pair from SYS_storefgtfminv for the given KEY_ID.
        /// </summary>
        public cSYS_STOREFG_TFMINV GetSTOREFG_TFMINV(cSYS_STOREFG_TFMINV SYS_STOREFG_TFMINV)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cSYS_STOREFG_TFMINV rec = new cSYS_STOREFG_TFMINV();
                rec.KEY_ID = "";
                rec.KEY_TEXT = "";
                try
                {
                    var q = from a in db.SYS_storefgtfminv
                            where a.KEY_ID == SYS_STOREFG_TFMINV.KEY_ID
                            select a;
                    foreach (SYS_storefgtfminv rep in q)
                    {
                        rec.KEY_ID = rep.KEY_ID;
                        rec.KEY_TEXT = rep.KEY_TEXT;
                    }
                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
        /// <summary>
        /// Returns 1 if a POS_storedat row has this exact NO_STORE, and 0 otherwise.
        /// </summary>
        public int CheckNO_STORE(string NO_STORE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try
                {
                    var q = from a in db.POS_storedat
                            where a.NO_STORE == NO_STORE
                            select a;
                    foreach (var rec in q) { rev++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }
        /// <summary>
        /// Returns 1 if any store at all has TYPE_STORE "1", and 0 otherwise. It takes no arguments
        /// and answers for the whole table.
        /// </summary>
        public int CheckTYPE_STORE()
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                int rev = 0;
                try
                {
                    var q = from a in db.POS_storedat
                            where a.TYPE_STORE == "1"
                            select a;
                    foreach (var rec in q) { rev++; break; }
                }
                catch (Exception err) { err.ToString(); }
                return rev;
            }
        }

        /// <summary>
        /// Looks up the vPOS_storedat view by store number and returns the trimmed number, name and
        /// KEY_TEXT. The last match wins, and a null column stops the copy and keeps "" for the
        /// remaining fields.
        /// </summary>
        public cPOS_NM_STORE GetPOS_NM_STORE(cPOS_NM_STORE POS_NM_STORE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cPOS_NM_STORE rec = new cPOS_NM_STORE();
                rec.MsgId = "";
                rec.NO_STORE = "";
                rec.NM_STORE = "";
                rec.KEY_TEXT = "";

                try
                {
                    var q = from a in db.vPOS_storedat
                            where a.NO_STORE == POS_NM_STORE.NO_STORE
                            select a;

                    foreach (vPOS_storedat val in q)
                    {
                        rec.MsgId = val.MsgId.Trim();
                        rec.NO_STORE = val.NO_STORE.Trim();
                        rec.NM_STORE = val.NM_STORE.Trim();
                        rec.KEY_TEXT = val.KEY_TEXT.Trim();
                    }


                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }

        /// <summary>
        /// Reverse of GetPOS_NM_STORE: it matches on the exact NM_STORE name. If two stores share a
        /// name, the last row returned supplies NO_STORE.
        /// </summary>
        public cPOS_NM_STORE GetPOS_NO_STORE(cPOS_NM_STORE POS_NM_STORE)
        {
            using (NEWPMSEntities db = new NEWPMSEntities())
            {
                cPOS_NM_STORE rec = new cPOS_NM_STORE();
                rec.MsgId = "";
                rec.NO_STORE = "";
                rec.NM_STORE = "";
                rec.KEY_TEXT = "";

                try
                {
                    var q = from a in db.vPOS_storedat
                            where a.NM_STORE == POS_NM_STORE.NM_STORE
                            select a;

                    foreach (vPOS_storedat val in q)
                    {
                        rec.MsgId = val.MsgId.Trim();
                        rec.NO_STORE = val.NO_STORE.Trim();
                        rec.NM_STORE = val.NM_STORE.Trim();
                        rec.KEY_TEXT = val.KEY_TEXT.Trim();
                    }


                }
                catch (Exception err)
                {
                    err.ToString();
                }
                return rec;
            }
        }
    }
}
