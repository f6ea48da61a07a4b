/*
 * Pairs an HTTP web request with the bytes to be posted through it, so both can be passed around
 * as one object.
 */
namespace WeldaTia
{
    public class StateObject
    {
        private System.Net.HttpWebRequest httpWebRequest;
        private byte[] postData;
        public System.Net.HttpWebRequest HttpWebRequest
        {
            get { return httpWebRequest; }
            set { httpWebRequest = value; }
        }
        public byte[] PostData
        {
            get
            {
                return postData;
            }
            set
            {
                postData = value;
            }
        }

    }
}
