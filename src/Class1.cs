/*
 * Holds plain data classes, each pairing public properties with private fields and no other logic,
 * plus a `lineapi` class that sends notification messages over HTTP. `Notification` and
 * `NotificationImage` build matching name and value arrays and pass them to `HttpPost`. `HttpPost`
 * form-encodes them and posts them with a bearer `Authorization` header to the `LineNotifyUrl` app
 * setting, or to a built-in default address when that setting is absent. It returns a success or
 * failure code and hands back, through its `ref` argument, either the response body or the
 * exception text. The public methods then read `status` and `message` from the JSON reply and turn
 * them into an empty string on success or a prefixed error text.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Web.Configuration;
namespace mainlib
{
    /// <summary>
    /// Internal to the assembly because it has no access modifier; it holds no state and its
    /// constructor does nothing.
    /// </summary>
    class PlaceholderClass
    {
        public PlaceholderClass()
        {
        }
    }
    /// <summary>
    /// Carries a service name, a message and an integer status; nothing here assigns meaning to
    /// particular status values, so callers define them.
    /// </summary>
    public class ServiceResultStatus
    {
        public string ServiceName { get => serviceName; set => serviceName = value; }
        public string ServiceMessage { get => serviceMessage; set => serviceMessage = value; }
        public int ServiceStatus { get => serviceStatus; set => serviceStatus = value; }

        private string serviceName;

        private string serviceMessage;

        private int serviceStatus;
        public ServiceResultStatus()
        {
        }
    }
    /// <summary>
    /// Both values, including `SYS_DATE`, are kept as strings, so no date parsing or validation
    /// happens on assignment.
    /// </summary>
    public class cHisSaleTran
    {
        public string ECR_NO { get => eCR_NO; set => eCR_NO = value; }
        public string SYS_DATE { get => sYS_DATE; set => sYS_DATE = value; }
        public cHisSaleTran()
        {
        }

        private string eCR_NO;
        private string sYS_DATE;
    }
    /// <summary>
    /// Every member is a string, including `pubDate`, so the values are stored exactly as supplied
    /// and no format conversion happens here.
    /// </summary>
    public class WcfCWB
    {
        public string area { get => _area; set => _area = value; }
        public string url { get => _url; set => _url = value; }
        public string title { get => _title; set => _title = value; }
        public string link { get => _link; set => _link = value; }
        public string description { get => _description; set => _description = value; }
        public string pubDate { get => _pubDate; set => _pubDate = value; }

        private string _area;

        private string _url;

        private string _title;

        private string _link;

        private string _description;

        private string _pubDate;
    }
    public class WcfCAPTCHA
    {
        public string PUBLICKEY { get => _PUBLICKEY; set => _PUBLICKEY = value; }
        public string MIXKEY { get => _MIXKEY; set => _MIXKEY = value; }

        private string _PUBLICKEY;

        private string _MIXKEY;
    }

    public class cSYS_PROCDAT
    {
        public string MsgId { get => _MsgId; set => _MsgId = value; }
        public string PROC_NAME { get => _PROC_NAME; set => _PROC_NAME = value; }
        public string PROC_TEXT { get => _PROC_TEXT; set => _PROC_TEXT = value; }
        public string SYS_GROUP { get => _SYS_GROUP; set => _SYS_GROUP = value; }

        private string _MsgId;

        private string _PROC_NAME;

        private string _PROC_TEXT;

        private string _SYS_GROUP;
    }
    /// <summary>
    /// Unassigned value-type members keep their defaults: `USER_PREM` reads 0 and `CREATE_DT` reads
    /// `DateTime.MinValue`, so a zero or minimum value cannot be told apart from "not set".
    /// </summary>
    public class cSYS_userdat
    {
        public string MsgId { get => _MsgId; set => _MsgId = value; }
        public string USER_ID { get => _USER_ID; set => _USER_ID = value; }
        public string USER_PASSWD { get => _USER_PASSWD; set => _USER_PASSWD = value; }
        public string USER_NAME { get => _USER_NAME; set => _USER_NAME = value; }
        public string USER_DEPT { get => _USER_DEPT; set => _USER_DEPT = value; }
        public string USER_MEMO { get => _USER_MEMO; set => _USER_MEMO = value; }
        public int USER_PREM { get => _USER_PREM; set => _USER_PREM = value; }
        public string CREATE_ID { get => _CREATE_ID; set => _CREATE_ID = value; }
        public DateTime CREATE_DT { get => _CREATE_DT; set => _CREATE_DT = value; }
        public string NO_STORE { get => _NO_STORE; set => _NO_STORE = value; }

        private string _MsgId;

        private string _USER_ID;

        private string _USER_PASSWD;

        private string _USER_NAME;

        private string _USER_DEPT;

        private string _USER_MEMO;

        private int _USER_PREM;

        private string _CREATE_ID;

        private DateTime _CREATE_DT;

        private string _NO_STORE;
    }
    public class cPOS_passwd
    {
        public string comcode { get => _comcode; set => _comcode = value; }
        public string USER_ID { get => _USER_ID; set => _USER_ID = value; }
        public string SALE_PID { get => _SALE_PID; set => _SALE_PID = value; }
        public string SALE_NAME { get => _SALE_NAME; set => _SALE_NAME = value; }

        private string _comcode;

        private string _USER_ID;

        private string _SALE_PID;

        private string _SALE_NAME;
    }
    public class cSYS_VNDRDAT
    {
        public string VNDRNO { get => _VNDRNO; set => _VNDRNO = value; }
        public string VNDRNAME { get => _VNDRNAME; set => _VNDRNAME = value; }
        public string VNDRNO_SUB { get => _VNDRNO_SUB; set => _VNDRNO_SUB = value; }
        public string VNDRNAME_SUB { get => _VNDRNAME_SUB; set => _VNDRNAME_SUB = value; }

        private string _VNDRNO;

        private string _VNDRNAME;

        private string _VNDRNO_SUB;

        private string _VNDRNAME_SUB;
    }
    /// <summary>
    /// The four `DateTime` members default to `DateTime.MinValue` and `ECR_PW` defaults to 0 when
    /// never assigned, so a terminal record without a logout reads `LOGOUT_DT` as
    /// `DateTime.MinValue`, not null.
    /// </summary>
    public class cPOS_ecrdat
    {
        public string MsgId { get => _MsgId; set => _MsgId = value; }
        public string ECR_NO { get => _ECR_NO; set => _ECR_NO = value; }
        public string ECR_OPER { get => _ECR_OPER; set => _ECR_OPER = value; }
        public string ECR_FLOOR { get => _ECR_FLOOR; set => _ECR_FLOOR = value; }
        public string ECR_MEMO { get => _ECR_MEMO; set => _ECR_MEMO = value; }
        public string ECR_VER { get => _ECR_VER; set => _ECR_VER = value; }
        public string ECR_IP { get => _ECR_IP; set => _ECR_IP = value; }
        public int ECR_PW { get => _ECR_PW; set => _ECR_PW = value; }
        public string VNDRNO { get => _VNDRNO; set => _VNDRNO = value; }
        public string VNDRNAME { get => _VNDRNAME; set => _VNDRNAME = value; }
        public string VNDRNO_SUB { get => _VNDRNO_SUB; set => _VNDRNO_SUB = value; }
        public string SUBNAME { get => _SUBNAME; set => _SUBNAME = value; }
        public string COMCODE { get => _COMCODE; set => _COMCODE = value; }
        public string SERVICEHOST { get => _SERVICEHOST; set => _SERVICEHOST = value; }
        public DateTime LOGIN_DT { get => _LOGIN_DT; set => _LOGIN_DT = value; }
        public DateTime LOGOUT_DT { get => _LOGOUT_DT; set => _LOGOUT_DT = value; }
        public string CREATE_ID { get => _CREATE_ID; set => _CREATE_ID = value; }
        public DateTime CREATE_DT { get => _CREATE_DT; set => _CREATE_DT = value; }

        private string _MsgId;

        private string _ECR_NO;

        private string _ECR_OPER;

        private string _ECR_FLOOR;

        private string _ECR_MEMO;

        private string _ECR_VER;

        private string _ECR_IP;

        private int _ECR_PW;

        private string _VNDRNO;

        private string _VNDRNAME;

        private string _VNDRNO_SUB;

        private string _SUBNAME;

        private string _COMCODE;

        private string _SERVICEHOST;

        private DateTime _LOGIN_DT;

        private DateTime _LOGOUT_DT;

        private string _CREATE_ID;

        private DateTime _CREATE_DT;
    }
    public class cSYS_empdat
    {
        public string MsgId { get => _MsgId; set => _MsgId = value; }
        public string EMPKIND { get => _EMPKIND; set => _EMPKIND = value; }
        public string EMPNO { get => _EMPNO; set => _EMPNO = value; }
        public string VNDRNO { get => _VNDRNO; set => _VNDRNO = value; }
        public string EMPNAME { get => _EMPNAME; set => _EMPNAME = value; }

        private string _MsgId;

        private string _EMPKIND;

        private string _EMPNO;

        private string _VNDRNO;

        private string _EMPNAME;
    }
    public class WcfOLAPLOG
    {
        public string Type { get => _Type; set => _Type = value; }
        public string LoginUserId { get => _LoginUserId; set => _LoginUserId = value; }
        public string Sel { get => _Sel; set => _Sel = value; }
        public string Area { get => _Area; set => _Area = value; }
        public int AreaIndex { get => _AreaIndex; set => _AreaIndex = value; }

        private string _Type;

        private string _LoginUserId;

        private string _Sel;

        private string _Area;

        private int _AreaIndex;
    }
    // 代碼表: 代碼與說明
    public class cKEY_TEXT
    {
        public string KEY_ID { get => _KEY_ID; set => _KEY_ID = value; }
        public string KEY_TEXT { get => _KEY_TEXT; set => _KEY_TEXT = value; }

        private string _KEY_ID;

        private string _KEY_TEXT;
    }
    /// <summary>
    /// These subclasses add no members; they are distinct types with the same `KEY_ID`/`KEY_TEXT`
    /// shape, so a list of one kind cannot be passed where another kind is expected.
    /// </summary>
    public class cSYS_STORETYPE : cKEY_TEXT { }
    public class cSYS_STOREFG_AREABASE : cKEY_TEXT { }
    public class cSYS_STOREID_DEP : cKEY_TEXT { }
    public class cSYS_STOREFG_STORE : cKEY_TEXT { }
    public class cSYS_STOREFG_ORD : cKEY_TEXT { }
    public class cSYS_STOREFG_TAXSTORE : cKEY_TEXT { }
    public class cSYS_STOREFG_DISTYPE : cKEY_TEXT { }
    public class cSYS_STOREFG_TFMINV : cKEY_TEXT { }
    /// <summary>
    /// `KEY_TEXT` here is its own string property, not inherited from `cKEY_TEXT`, so this class
    /// cannot be used where a `cKEY_TEXT` is expected.
    /// </summary>
    public class cPOS_NM_STORE
    {
        public string MsgId { get => _MsgId; set => _MsgId = value; }
        public string NO_STORE { get => _NO_STORE; set => _NO_STORE = value; }
        public string NM_STORE { get => _NM_STORE; set => _NM_STORE = value; }
        public string KEY_TEXT { get => _KEY_TEXT; set => _KEY_TEXT = value; }

        private string _MsgId;

        private string _NO_STORE;

        private string _NM_STORE;

        private string _KEY_TEXT;
    }

    public class lineapi
    {

       //這裡是line 傳送功能

       const int CONST_SUCCEED = 0;
       /// <summary>
       /// `HttpPost` returns only these two values, and both public methods branch by comparing its
       /// result with `CONST_SUCCEED`.
       /// </summary>
       const int CONST_FAILURE = 1;

       /// <summary>
       /// Any exception inside is caught, so the caller sees only 0 or 1. On 0 `resCode` holds the
       /// response body; on 1 it holds the exception text.
       /// </summary>
       private static int HttpPost(string url, string[] paramName, string[] paramVal, ref string resCode, string Authorization)
       {
           //0--succeed, 1--failure
           try
           {
               HttpWebRequest req = WebRequest.Create(new Uri(url)) as HttpWebRequest;
               // Attaches the running process's default credentials in addition to any
               // `Authorization` header added below.
               req.Credentials = CredentialCache.DefaultCredentials;

               WebHeaderCollection header = req.Headers;
               // An empty string skips the header. A null value throws here, which is caught below
               // and returned as failure. Both callers pass `"Bearer " + token`, which is never
               // empty.
               if (Authorization.Length > 0)
                   header.Add("Authorization", Authorization);

               req.Method = "POST";
               req.ContentType = "application/x-www-form-urlencoded";

               //Generate post objects
               StringBuilder paramz = new StringBuilder();
               // Names and values are paired by index. A value array shorter than the name array
               // throws `IndexOutOfRangeException`, which becomes a failure result. Only values
               // are URL-encoded, and a trailing `&` is left in place, e.g. `message=hi&`.
               for (int i = 0; i < paramName.Length; i++)
               {
                   paramz.Append(paramName[i]);
                   paramz.Append("=");
                   paramz.Append(HttpUtility.UrlEncode(paramVal[i]));
                   paramz.Append("&");
               }

               //Encode post objects
               byte[] formData = UTF8Encoding.UTF8.GetBytes(paramz.ToString());
               // `ContentLength` is the UTF-8 byte count. Since `UrlEncode` turns values into
               // ASCII escapes, this matches the character count unless a parameter name itself
               // has non-ASCII characters.
               req.ContentLength = formData.Length;

               //Post it
               using (Stream post = req.GetRequestStream())
               {
                   // The request stream must be written and closed by the `using` before
                   // `GetResponse` is called; the length sent must equal `ContentLength` or the
                   // request fails.
                   post.Write(formData, 0, formData.Length);
               }

               //Read response
               using (HttpWebResponse resp = req.GetResponse() as HttpWebResponse)
               {
                   // `GetResponse` throws `WebException` for non-success HTTP statuses, so such
                   // replies reach the catch block, not this read; only success-status bodies are
                   // returned here.
                   StreamReader sr = new StreamReader(resp.GetResponseStream());
                   resCode = sr.ReadToEnd();
               }
               return CONST_SUCCEED;
           }
           catch (Exception e)
           {
               // The full `Exception.ToString()`, type, message and stack trace, is handed back to
               // the caller, which embeds it in the "2." error text.
               resCode = e.ToString(); //紀錄執行過程的錯誤
               return CONST_FAILURE;
           }
       }

       /// <summary>
       /// Returns `""` on success. It returns a "1." error when the reply arrived but its `status`
       /// field is not "200", and a "2." error carrying the exception text when `HttpPost` failed.
       /// </summary>
       public string Notification(string access_token, string sendmessage)
       {
           string resMsg = string.Empty;
           string myAuthorization = string.Empty;
           string statusLine = string.Empty;
           string messageLine = string.Empty;
           string sendMsg = string.Empty;
           string[] paramName = { "message" };
           string[] paramval = { sendmessage };

           // The token is inserted as given; an empty token still yields the non-empty value
           // `"Bearer "`, so the header is always sent.
           myAuthorization = string.Format("Bearer {0}", access_token);
           //屬性myAuthorization如果有值，才會帶入標頭
           if (HttpPost(WebConfigurationManager.AppSettings["LineNotifyUrl"] ?? "https://notify-api.line.me/api/notify", paramName, paramval, ref resMsg, myAuthorization) == CONST_SUCCEED)
           {
               // A body that is not a JSON object makes `Parse` throw, and nothing here catches
               // it, so the exception reaches the caller instead of becoming an error string.
               var jobj = Newtonsoft.Json.Linq.JObject.Parse(resMsg);
               // Names and values come from the same `Properties()` sequence, so index i in both
               // arrays refers to the same JSON property.
               var jn = jobj.Properties().Select(item => item.Name).ToArray(); //key
               var jv = jobj.Properties().Select(item => item.Value.ToString()).ToArray(); //value
               if (jv != null)
               {
                   for (int i = 0; i < jn.Length; i++)
                   {
                       string itemName = jn[i];
                       string itemValue = jv[i];
                       // `JToken.ToString()` on a numeric status gives its digits, so a JSON
                       // number 200 compares equal to the string "200" below.
                       if (itemName.Equals("status"))
                           statusLine = itemValue;
                       if (itemName.Equals("message"))
                           messageLine = itemValue;
                   }
               }                                                       
               // Example: a body lacking `status` leaves `statusLine` empty, so the result is
               // "1.notify錯誤。：" followed by whatever `message` held, even though the HTTP call
               // succeeded.
               if (statusLine.Equals("200"))
               {//通知成功
                   sendMsg = "";
               }
               else
               {//通知失敗
                   sendMsg = string.Format("1.notify錯誤。{0}：{1}", statusLine, messageLine);
               }
           }
           else
           {
               sendMsg = string.Format("2.notify錯誤。{0}", resMsg);
               
           }
           return sendMsg;
       }

       /// <summary>
       /// Follows the same request and reply handling as `Notification`, adding two image
       /// parameters to the form body.
       /// </summary>
       public string NotificationImage(string access_token, string sendmessage,string imageFullsize)
       {//可以貼圖的

              string resMsg = string.Empty;
              string myAuthorization = string.Empty;
              string statusLine = string.Empty;
              string messageLine = string.Empty;
              string sendMsg = string.Empty;

              string[] paramName = { "message", "imageThumbnail", "imageFullsize" };
              // The same `imageFullsize` value is sent as both the thumbnail and the full-size
              // image parameter.
              string[] paramval = { sendmessage, imageFullsize, imageFullsize };


              myAuthorization = string.Format("Bearer {0}", access_token);
              //屬性myAuthorization如果有值，才會帶入標頭
              if (HttpPost(WebConfigurationManager.AppSettings["LineNotifyUrl"] ?? "https://notify-api.line.me/api/notify", paramName, paramval, ref resMsg, myAuthorization) == CONST_SUCCEED)
              {
                  
                  // As in `Notification`, a non-JSON body makes `Parse` throw out of this method
                  // rather than returning an error string.
                  var jobj = Newtonsoft.Json.Linq.JObject.Parse(resMsg);
                  var jn = jobj.Properties().Select(item => item.Name).ToArray(); //key
                  var jv = jobj.Properties().Select(item => item.Value.ToString()).ToArray(); //value
                  if (jv != null)
                  {
                      for (int i = 0; i < jn.Length; i++)
                      {
                          string itemName = jn[i];
                          string itemValue = jv[i];
                          if (itemName.Equals("status"))
                              statusLine = itemValue;
                          if (itemName.Equals("message"))
                              messageLine = itemValue;
                      }
                  }
                  if (statusLine.Equals("200"))
                  {//通知成功
                      sendMsg = "";
                  }
                  else
                  {//通知失敗
                      sendMsg = string.Format("1.notify錯誤。{0}：{1}", statusLine, messageLine);
                  }
                  
              }
              else
              {
                  sendMsg = string.Format("2.notify錯誤。{0}", resMsg);
              }
              return sendMsg;
          
       }
    
    
 }


}
