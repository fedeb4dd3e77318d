/*
 * Sends contact-form mail and updates or creates a user record keyed by a Facebook ID. Send_Mail
 * packs the visitor's name, address and comment, together with the configured sender credentials
 * and contact address, into an EmailInfo. It runs MailThread on a new thread and waits for it, so
 * for the caller the send is synchronous. Any SMTP failure is stored on the EmailInfo and rethrown
 * afterwards. saveUserInfoBL chooses between update and create from the lookup result and its
 * error text, passing DateTime.Now either way.
 */
using System;
using BusMapProject.BUS.DataTransferObject;
using BusMapProject.BUS.DataAccess;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace BusMapProject.BUS.BusinessLogic
{
    public class UserInfoBL
    {
      private static string fromAddress = "contact.sender@mail.example";
		private static string subject = "Liên hệ";
		private static string fromPassword = System.Configuration.ConfigurationManager.AppSettings["MailPassword"];

      public static void Send_Mail(string strSendFrom,string strSendTo,string strName , string strComment)
        {
            Thread t = new Thread(new ParameterizedThreadStart(MailThread));
            EmailInfo emailInfoPara = new EmailInfo();
            emailInfoPara.Comment = strComment;
            emailInfoPara.fromAddress = fromAddress;
            emailInfoPara.fromPassword = fromPassword;
            emailInfoPara.Subject = subject;
            emailInfoPara.sendTo = System.Configuration.ConfigurationManager.AppSettings["ContactAddress"];
            emailInfoPara.sendFrom = strSendFrom;
            emailInfoPara.Name = strName;
            t.Start(emailInfoPara);
            // Join blocks until MailThread has finished, so the Error check below sees the final
            // outcome, and the caller waits up to the 20-second client timeout.
            t.Join();
            if (emailInfoPara.Error != null) throw new Exception("Không gửi được thư: " + emailInfoPara.Error.Message);
            }
        private static void MailThread(Object obj)
        {
            EmailInfo emailInfo = (EmailInfo)obj;
            string strMessage;
            strMessage = "From: "+ emailInfo.Name + "\n";
            strMessage += "Email: "+ emailInfo.sendFrom + "\n";
            strMessage += "Question: "+"\n" + emailInfo.Comment+"\n";
            string toAddress = emailInfo.sendTo;
            SmtpClient client = new SmtpClient();
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.Credentials = new NetworkCredential(emailInfo.fromAddress, emailInfo.fromPassword);
            // Timeout is in milliseconds, so 20000 gives the send 20 seconds before it throws into
            // the catch below.
            client.Timeout = 20000;
            // An exception thrown on this worker thread would not reach Send_Mail's caller, so the
            // catch stores it on the shared EmailInfo and Send_Mail rethrows it after Join.
            try
            {
                client.Send(fromAddress, toAddress, subject, strMessage);
            }
            catch (Exception ex) { emailInfo.Error = ex; }
            finally { client.Dispose(); }
        }

        public static void saveUserInfoBL(string strFacebookID)
        {
            string strMessageLog = "";
            // A true result updates the stored time. Otherwise the user is created only when the
            // lookup left strMessageLog empty, so a lookup that reports an error message writes
            // nothing.
            if (UserDA.checkUserInfoDA(ref strMessageLog, strFacebookID) == true)
            {
                UserDA.updateUserInfoDA(strFacebookID, DateTime.Now);
            }
            else if (strMessageLog == "")
                {
                    UserDA.createUserInfoDA(strFacebookID, DateTime.Now);
                }
        }
    }
}
