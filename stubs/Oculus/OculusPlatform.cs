// Stand-in for the Oculus Platform SDK: Core, Entitlements, Request, Message. The entitlement check ALWAYS fails (IsError == true).
namespace Oculus.Platform
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class Core
    {
        public static void Initialize(string appId = null)
        {
            CallbackRunner.Ensure();
        }

        public static Request AsyncInitialize(string appId = null)
        {
            Initialize(appId);
            return new Request(null);
        }
    }

    public static class Entitlements
    {
        public const string NotEntitledText = "User is not entitled to this application.";

        /// <summary>
        /// No store account exists here, so the answer is always the error "not entitled"; it
        /// arrives on a later frame, as the platform's answers do.
        /// </summary>
        public static Request IsUserEntitledToApplication()
        {
            return new Request(new Models.Error(NotEntitledText));
        }
    }

    namespace Models
    {
        public class Error
        {
            public readonly string Message;

            public Error(string message)
            {
                Message = message;
            }
        }
    }

    public class Message
    {
        public delegate void Callback(Message message);

        private readonly Models.Error m_Error;

        public Message(ulong requestID, Models.Error error)
        {
            RequestID = requestID;
            m_Error = error;
        }

        public ulong RequestID { get; private set; }
        public bool IsError { get { return m_Error != null; } }

        public override string ToString()
        {
            return IsError ? "Message(error: " + m_Error.Message + ")" : "Message(" + RequestID + ")";
        }
    }

    /// <summary>
    /// A pending answer. Request.RunCallbacks (called every frame by the hidden
    /// "Oculus.Platform.CallbackRunner" object that Core.Initialize makes) delivers the answers of
    /// the requests made before that frame to the callbacks given to OnComplete.
    /// </summary>
    public class Request
    {
        private static readonly List<Request> s_Pending = new List<Request>();
        private static ulong s_NextId = 1;

        private readonly Models.Error m_Error;
        private Message.Callback m_Callback;

        public Request(Models.Error error)
        {
            RequestID = s_NextId++;
            m_Error = error;
            CallbackRunner.Ensure();
            s_Pending.Add(this);
        }

        public ulong RequestID { get; private set; }

        public Request OnComplete(Message.Callback callback)
        {
            m_Callback = callback;
            return this;
        }

        private void Deliver()
        {
            if (m_Callback != null)
            {
                m_Callback(new Message(RequestID, m_Error));
            }
        }

        public static void RunCallbacks()
        {
            Request[] due = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Request request in due)
            {
                request.Deliver();
            }
        }

        internal static void DropPending()
        {
            s_Pending.Clear();
        }
    }

    /// <summary>
    /// The hidden object that pumps the answers from the frame loop. A new runner (after the
    /// engine was reset) drops answers that the previous scene was waiting for.
    /// </summary>
    public class CallbackRunner : MonoBehaviour
    {
        private static CallbackRunner s_Runner;

        internal static void Ensure()
        {
            if (s_Runner == null)
            {
                Request.DropPending();
                GameObject runner = new GameObject("Oculus.Platform.CallbackRunner");
                DontDestroyOnLoad(runner);
                s_Runner = runner.AddComponent<CallbackRunner>();
            }
        }

        private void Update()
        {
            Request.RunCallbacks();
        }
    }
}
