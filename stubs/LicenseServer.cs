// Stands in for the licence server. An HttpListener on 127.0.0.1, at the port the caller gives,
// answers every SOAP Activate request with a SOAP fault: the activation is always refused, and
// nothing can make it accept. It keeps the body of the last request.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Licensing
{
	internal class LicenseServer : IDisposable
	{
		private const string Fault = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
			+ "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
			+ "<faultcode>soap:Server</faultcode><faultstring>Activation refused</faultstring>"
			+ "</soap:Fault></soap:Body></soap:Envelope>";

		private HttpListener listener = new HttpListener();

		internal string LastRequest;

		internal LicenseServer(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			listener.BeginGetContext(OnRequest, null);
		}

		private void OnRequest(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
			}
			catch (Exception)
			{
				// The listener was closed.
				return;
			}
			listener.BeginGetContext(OnRequest, null);
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				LastRequest = reader.ReadToEnd();
			}
			byte[] body = Encoding.UTF8.GetBytes(Fault);
			context.Response.StatusCode = 500;
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
