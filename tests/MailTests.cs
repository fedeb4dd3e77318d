/*
 * Checks that the contact Ajax method SendingMail delivers the question as a mail and reports an
 * error when the mail process is stopped. AssertMailed polls Site.Mails until a message containing
 * the question appears, then checks its To, From and Email lines; PcSiteTests reuses it. Mails
 * from earlier facts stay in the same folder, so the question text is what picks out the right
 * message.
 */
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

        // The contact mail with this question reached the mail stand-in, to the contact address, naming the sender.
        public static void AssertMailed(Site site, string name, string email, string question)
        {
            string mail = null;
            // Thread.Sleep sits in the loop's iterator, so the first look is immediate and the
            // loop gives up after 60 looks, about 30 seconds in all.
            for (int i = 0; i < 60 && mail == null; i++, Thread.Sleep(500))
                mail = site.Mails().FirstOrDefault(x => x.Contains(question));
            // Null here means no mail with this question arrived within the wait.
            Assert.NotNull(mail);
            Assert.Contains("To: contact@busmap.example", mail);
            Assert.Contains("From: " + name, mail);
            Assert.Contains("Email: " + email, mail);
        }

        [Fact]
        public void EmailM_sends_the_question_to_the_mail_stand_in()
        {
            string page = site.Get("/BUS.GUI/MobileWebPackage/EmailM.aspx");
            Assert.Contains("/ajax/BusMapProject.BUS.GUI.MobileWebPackage.EmailM.ashx", page);
            // The call returns true once the mail is handed off; the mail file can appear later,
            // which is why AssertMailed polls.
            Assert.Equal(true, site.Call("BusMapProject.BUS.GUI.MobileWebPackage.EmailM", "SendingMail",
                "an@example.com", "contact@busmap.example", "Nguyễn Văn An", "Tuyến số 1 chạy đến mấy giờ?"));
            AssertMailed(site, "Nguyễn Văn An", "an@example.com", "Tuyến số 1 chạy đến mấy giờ?");
            // a mail that can't be sent is reported, not shown as sent
            site.Without("smtp", () => Assert.StartsWith("Không gửi được thư: ", site.CallError("BusMapProject.BUS.GUI.MobileWebPackage.EmailM", "SendingMail",
                "an@example.com", "contact@busmap.example", "Nguyễn Văn An", "Tuyến số 1 có chạy ngày Tết không?")));
        }
    }

    [CollectionDefinition("mail")]
    public class MailCollection : ICollectionFixture<Site> { }
}
