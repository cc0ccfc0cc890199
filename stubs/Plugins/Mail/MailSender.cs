// Stand-in for the native mail plug-in's MailSender (not available here): the feedback mail is written to the log and kept.
using System.Collections.Generic;
using UnityEngine;

namespace BookPainter.UI
{
    public static partial class MailSender
    {
        // Every mail sent, in order, for tests: "From: <user> <email>\n<message>".
        public static readonly List<string> SentMails = new List<string>();

        static MailSender()
        {
            EngineLoop.OnReset += () => SentMails.Clear();
        }

        public static void SendMail(string message, string userName, string senderMail)
        {
            string mail = "From: " + userName + " <" + senderMail + ">\n" + message;
            SentMails.Add(mail);
            Debug.Log("[MailSender] feedback mail (no mail server here):\n" + mail);
        }
    }
}
