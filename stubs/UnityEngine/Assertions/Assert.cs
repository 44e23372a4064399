// Stand-in for Unity's UnityEngine.Assertions (Unity engine): Assert checks that throw AssertionException when they fail.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        private readonly string m_UserMessage;

        public AssertionException(string message, string userMessage) : base(message)
        {
            m_UserMessage = userMessage;
        }

        public override string Message
        {
            get
            {
                string result = base.Message;
                if (m_UserMessage != null) result = result + '\n' + m_UserMessage;
                return result;
            }
        }
    }

    /// <summary>
    /// Unlike Unity, whose Assert methods are compiled in only when UNITY_ASSERTIONS is defined,
    /// these checks always run and throw.
    /// </summary>
    public static class Assert
    {
        private static void Fail(string message, string userMessage)
        {
            throw new AssertionException("Assertion failure. " + message, userMessage);
        }

        public static void IsTrue(bool condition) => IsTrue(condition, null);

        public static void IsTrue(bool condition, string message)
        {
            if (!condition) Fail("Value was False\nExpected: True", message);
        }

        public static void IsNotNull<T>(T value, string message) where T : class
        {
            // A destroyed UnityEngine.Object counts as null, as its == operator says.
            bool isNull = value is Object unityObject ? unityObject == null : value == null;
            if (isNull) Fail("Value was Null\nExpected: Value was not Null", message);
        }
    }
}
