/*
 * Console demo that creates a mainfunc, prints the title, a store name, one user's store and
 * weather titles, then sends one LINE notification and prints either a sent message or the
 * returned error text.
 */
using System;
using System.Text;
using mainlib;

namespace example
{
    // 頁面的用法: 建立 mainfunc 與 lineapi, 呼叫幾個工作, 印出回傳
    class Program
    {
        static void Main()
        {
            // UTF8Encoding(false) writes no byte-order mark, so the Chinese output starts clean.
            Console.OutputEncoding = new UTF8Encoding(false);
            var mf = new mainfunc();
            Console.WriteLine("標題: " + mf.SetPageTitleName());
            Console.WriteLine("門市 S02: " + mf.GetPOS_NM_STORE(new cPOS_NM_STORE { NO_STORE = "S02" }).NM_STORE);
            Console.WriteLine("U002 的門市: " + mf.GetUserNM_STORE("U002"));
            foreach (WcfCWB w in mf.JsonSelectCWB(new WcfCWB { area = "臺北市" }))
            {
                Console.WriteLine("天氣: " + w.title);
            }
            // 權杖 test-token 是 stubs/stub.py 所認的
            string rtn = new lineapi().Notification("test-token", "範例通知");
            Console.WriteLine("LINE: " + (rtn == "" ? "已送出" : rtn));
        }
    }
}
