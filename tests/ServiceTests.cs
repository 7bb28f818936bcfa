/*
 * Runs the mainfunc and lineapi calls that reach HTTP services and checks their status objects and
 * returned text. Register pushes report status 0 for register 01, whose address is the local test
 * server. Weather falls back to another area or returns an error row. LINE calls return an empty
 * string on success.
 */
using System;
using System.IO;
using mainlib;
using Xunit;

namespace tests
{
    // 收銀機, 氣象與 LINE 通知: 經由 stubs/stub.py (run.sh 啟動在 127.0.0.1:18080, 收銀機 01)
    public class ServiceTests
    {
        private readonly mainfunc mf = new mainfunc();

        [Fact]
        public void PushToRegister()
        {
            var own = mf.NEWPOS_POSKEY("01");
            Assert.Equal(0, own.ServiceStatus);
            Assert.Equal("JsonSelectPOSKEY", own.ServiceName);
            var other = mf.NEWPOS_HisSaleTrans("02", "20261201");
            Assert.Equal(1, other.ServiceStatus);
            // The failure message names the register that could not be reached.
            Assert.Contains("02", other.ServiceMessage);
            Assert.Equal(0, mf.NEWPOS_HisSaleTrans("01", "20261201").ServiceStatus);
            var none = mf.NEWPOS_POSKEY("03");
            Assert.Equal(1, none.ServiceStatus);
            // A register with no address fails before any request, with this exact message.
            Assert.Equal("無此機號位址資料(03)", none.ServiceMessage);
        }

        [Fact]
        public void Weather()
        {
            var taipei = mf.JsonSelectCWB(new WcfCWB { area = "臺北市", url = "u" });
            Assert.Equal(2, taipei.Count);
            Assert.StartsWith("臺北市今晚明晨", taipei[0].title);
            Assert.Equal("臺北市", taipei[0].area);
            var other = mf.JsonSelectCWB(new WcfCWB { area = "火星" });
            // An unknown area yields one entry for the fallback area.
            Assert.StartsWith("高雄市", Assert.Single(other).title);
            var missing = mf.JsonSelectCWB(new WcfCWB { area = "基隆市" });
            // An area with no data yields one row carrying the error text.
            Assert.Equal("無法取得氣象資料", Assert.Single(missing).description);
        }

        [Fact]
        public void LineNotifications()
        {
            var line = new lineapi();
            // Names the file where every notification the server accepts is recorded.
            string log = Environment.GetEnvironmentVariable("NOTIFY_LOG");
            Assert.Equal("", line.Notification("test-token", "門市通知一"));
            Assert.Equal("", line.NotificationImage("test-token", "門市通知二", "http://img.example/a.png"));
            string sent = File.ReadAllText(log);
            Assert.Contains("門市通知一", sent);
            Assert.Contains("\"imageFullsize\": \"http://img.example/a.png\"", sent);
            Assert.StartsWith("2.notify錯誤。", line.Notification("wrong-token", "不會送出"));
            // A rejected token returns text starting with the error prefix, and nothing reaches
            // the log.
            Assert.DoesNotContain("不會送出", File.ReadAllText(log));
        }
    }
}
