/*
 * Holds one message: its text, the issuing and receiving users, the receiver's machine, and flags
 * for RTF formatting and whether it was sent. Equals and GetHashCode use only the text and the
 * three references and ignore both flags, so two instances that differ only in those flags are
 * equal and hash alike.
 */
using System;

namespace Utils.Data
{
    public class MessageData
    {
        private UserData m_udReceiver;
        private UserData m_udIssuer;
        private MachineData m_mdReceiverSys;
        private string m_strMessage;
        private bool m_bRtfFormating;
        private bool m_bMsgSent;

        public UserData Receiver
        {
            get { return m_udReceiver; }
            set { m_udReceiver = value; }
        }

        public UserData Issuer
        {
            get { return m_udIssuer; }
            set { m_udIssuer = value; }
        }

        public MachineData ReceiverSystem
        {
            get { return m_mdReceiverSys; }
            set { m_mdReceiverSys = value; }
        }

        public string Message
        {
            get { return m_strMessage; }
            set { m_strMessage = value; }
        }

        public bool RtfFormating
        {
            get { return m_bRtfFormating; }
            set { m_bRtfFormating = value; }
        }

        public bool MessageSent
        {
            get { return m_bMsgSent; }
            set { m_bMsgSent = value; }
        }
        
        /// <summary>
        /// Text starts empty rather than null, because Equals and GetHashCode call methods on
        /// m_strMessage directly; RTF formatting is on by default.
        /// </summary>
        public MessageData()
        {
            m_bRtfFormating = true;
            m_strMessage = "";
            m_mdReceiverSys = null;
            m_udIssuer = null;
            m_udReceiver = null;
            m_bMsgSent = false;
        }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so an instance of a derived type is never
            // equal to a plain MessageData.
            if (obj == null || !obj.GetType().Equals(this.GetType()))
                return false;

            MessageData data = (MessageData)obj;

            bool bReceiver = false;
            bool bIssuer = false;

            bool bMessage = false;

            bool bRecSys = false;

            bMessage = m_strMessage.Equals(data.Message);

            // Null on both sides counts as a match; when only the other side is null, this field's
            // own Equals decides the result.
            if ((m_udIssuer == null) && (data.Issuer == null))
                bIssuer = true;
            else if ((m_udIssuer == null) && (data.Issuer != null))
                bIssuer = false;
            else
                bIssuer = m_udIssuer.Equals(data.Issuer);

            if ((m_udReceiver == null) && (data.Receiver == null))
                bReceiver = true;
            else if (m_udReceiver == null && data.Receiver != null)
                bReceiver = false;
            else
                bReceiver = m_udReceiver.Equals(data.Receiver);

            if ((m_mdReceiverSys == null) && (data.ReceiverSystem == null))
                bRecSys = true;
            else if (m_mdReceiverSys == null && data.ReceiverSystem != null)
                bRecSys = false;
            else
                bRecSys = m_mdReceiverSys.Equals(data.ReceiverSystem);

            return bReceiver && bRecSys && bIssuer && bMessage;
        }

        /// <summary>
        /// Adds the text's hash to the hash of each non-null reference, and a null reference adds
        /// nothing; because addition ignores order, swapping issuer and receiver gives the same
        /// hash even though Equals then reports a mismatch.
        /// </summary>
        public override int GetHashCode()
        {
            int nHashCode = m_strMessage.GetHashCode();
            if (m_udIssuer != null)
                nHashCode += m_udIssuer.GetHashCode();
            if (m_udReceiver != null)
                nHashCode += m_udReceiver.GetHashCode();
            if (m_mdReceiverSys != null)
                nHashCode += m_mdReceiverSys.GetHashCode();
            return nHashCode;
        }
    }
}
