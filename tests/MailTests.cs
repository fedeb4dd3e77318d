using System.Linq;
using System.Threading;
using Xunit;

namespace BusMap.Tests
{
    [Collection("mail")]
    public class MailTests
    {
        readonly Site site;
        public MailTests(Site site) { this.site = site; }

        public static string WaitForMail(Site site, string text)
        {
            for (int i = 0; i < 60; i++, Thread.Sleep(500))
            {
                string m = site.Mails().FirstOrDefault(x => x.Contains(text));
                if (m != null) return m;
            }
            return null;
        }

        [Fact]
        public void EmailM_sends_the_question_to_the_mail_stand_in()
        {
            string page = site.Get("/BUS.GUI/MobileWebPackage/EmailM.aspx");
            Assert.Contains("/ajax/BusMapProject.BUS.GUI.MobileWebPackage.EmailM.ashx", page);
            Assert.Equal(true, site.Call("BusMapProject.BUS.GUI.MobileWebPackage.EmailM", "SendingMail",
                "an@example.com", "contact@busmap.example", "Nguyễn Văn An", "Tuyến số 1 chạy đến mấy giờ?"));
            string mail = WaitForMail(site, "Tuyến số 1 chạy đến mấy giờ?");
            Assert.NotNull(mail);
            Assert.Contains("To: contact@busmap.example", mail);
            Assert.Contains("From: Nguyễn Văn An", mail);
            Assert.Contains("Email: an@example.com", mail);
        }
    }

    [CollectionDefinition("mail")]
    public class MailCollection : ICollectionFixture<Site> { }
}
