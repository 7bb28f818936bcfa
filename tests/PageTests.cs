using System.IO;
using System.Web;
using System.Web.UI;
using mainlib;
using Xunit;

namespace tests
{
    // 頁面輔助與不需資料庫的計算
    public class PageTests
    {
        private readonly mainfunc mf = new mainfunc();

        [Fact]
        public void PageHelpers()
        {
            Assert.Equal("門市管理系統", mf.SetPageTitleName());
            Assert.Contains("All rights reserved", mf.CopyRightLabel());
            Assert.Equal("", mf.TrimOrEmpty(null));
            Assert.Equal("S01", mf.TrimOrEmpty(" S01 "));
            // Page 要在設定 HttpContext 之前建立
            var page = new Page();
            // A minimal request gives GetStoreName a current context; finally clears it so no
            // other test sees it.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                Assert.Equal("未定義", mf.GetStoreName(page));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void Connectivity()
        {
            Assert.True(mf.IsConnectedToInternet("127.0.0.1"));
            // Ping 丟出的例外被接住 (Mono 把空字串當成本機, 所以用 null)
            Assert.False(mf.IsConnectedToInternet(null));
        }

        [Fact]
        public void CompanyNumber()
        {
            Assert.True(mf.checkCompanyNo("04595257"));
            // A number whose check fails gives false.
            Assert.False(mf.checkCompanyNo("12345678"));
            // 第7碼為7: 和10算作0才通過
            Assert.True(mf.checkCompanyNo("10458575"));
        }

        [Fact]
        public void AesText()
        {
            string secret = mf.aesEncryptBase64("門市密碼 abc123", "key-1");
            Assert.NotEqual("門市密碼 abc123", secret);
            Assert.Equal("門市密碼 abc123", mf.aesDecryptBase64(secret, "key-1"));
            // Decrypting with the wrong key returns null rather than throwing.
            Assert.Null(mf.aesDecryptBase64(secret, "key-2"));
        }
    }
}
