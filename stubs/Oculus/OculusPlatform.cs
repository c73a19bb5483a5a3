// Stand-in for the Oculus Platform SDK: Core, Entitlements, Request, Message. The entitlement check ALWAYS fails (IsError == true).
namespace Oculus.Platform
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class Core
    {
        private static bool s_Initialized;

        public static void Initialize(string appId = null)
        {
            s_Initialized = true;
            CallbackRunner.Ensure();
        }

        public static Request<Models.PlatformInitialize> AsyncInitialize(string appId = null)
        {
            Initialize(appId);
            return new Request<Models.PlatformInitialize>(new Models.PlatformInitialize(), null);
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
            return new Request(new Models.Error(6, 403, NotEntitledText));
        }
    }

    namespace Models
    {
        public class Error
        {
            public readonly int Code;
            public readonly int HttpCode;
            public readonly string Message;

            public Error(int code, int httpCode, string message)
            {
                Code = code;
                HttpCode = httpCode;
                Message = message;
            }
        }

        public class PlatformInitialize
        {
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

    public class Message<T> : Message
    {
        public new delegate void Callback(Message<T> message);

        public Message(ulong requestID, T data, Models.Error error) : base(requestID, error)
        {
            Data = data;
        }

        public T Data { get; private set; }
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

        protected readonly Models.Error m_Error;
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

        protected virtual void Deliver()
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

    public class Request<T> : Request
    {
        private readonly T m_Data;
        private Message<T>.Callback m_TypedCallback;

        public Request(T data, Models.Error error) : base(error)
        {
            m_Data = data;
        }

        protected override void Deliver()
        {
            if (m_TypedCallback != null)
            {
                m_TypedCallback(new Message<T>(RequestID, m_Data, m_Error));
            }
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
