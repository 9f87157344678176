using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace GalvoNex.DotNetExtensions
{
   /// <summary>
   /// Extended WebClient with timeout
   /// </summary>
   public class WebClientWithTimeout : WebClient
   {
      /// <summary>
      /// Gets or sets the timeout.
      /// </summary>
      /// <value>The timeout.</value>
      /// <remarks>If set to the initial value of millisec, a timeout of 100 seconds is used</remarks>
      public TimeSpan Timeout { get; set; }

      /// <summary>
      /// Gets or sets the read write timeout.
      /// </summary>
      /// <value>The read write timeout.</value>
      /// <remarks>If set to the initial value of millisec, it is ignored and the default value of 5 minutes is used instead</remarks>
      public TimeSpan ReadWriteTimeout { get; set; }

      /// <summary>
      /// Gets or sets maximum length in bytes.
      /// </summary>
      /// <value>The max length in bytes. Longer responses Are Not Stored, And a exception Is thrown.</value>
      public int MaxLength { get; set; }

      /// <summary>
      /// Initializes the <see cref="WebClientWithTimeout"/> class.
      /// </summary>
      static WebClientWithTimeout()
      {
         // Ensure mandatory secure protocol
         System.Net.ServicePointManager.SecurityProtocol =
            SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="WebClientWithTimeout"/> class.
      /// </summary>
      /// <param name="timeout">The timeout.</param>
      /// <param name="readWriteTimeout">Read-write timeout.</param>
      /// <param name="maxLength">Maximum length in bytes.</param>
      public WebClientWithTimeout(TimeSpan timeout = default(TimeSpan), TimeSpan readWriteTimeout = default(TimeSpan), int maxLength = 10 * 1024 * 1024 /* 10 MB */)
      {
         if ((timeout != default(TimeSpan)) && !Doubles.IsInRange(timeout.TotalMilliseconds, 0, int.MaxValue))
         {
            throw new ArgumentOutOfRangeException("timeout", timeout, "too big");
         }
         Timeout = timeout;
         ReadWriteTimeout = readWriteTimeout;
         MaxLength = maxLength;
      }

      /// <summary>
      /// Gets the web request.
      /// </summary>
      /// <param name="uri">The URI.</param>
      /// <returns>WebRequest.</returns>
      protected override WebRequest GetWebRequest(Uri uri)
      {
         var webRequest = (HttpWebRequest)base.GetWebRequest(uri);
         SetTimeouts(webRequest);
         return webRequest;
      }

      /// <summary>
      /// Download data
      /// </summary>
      /// <param name="uri">Uri</param>
      /// <returns>byte array</returns>
      public byte[] DownloadData(string uri)
      {
         // code mostly copied from base class   
         var webRequest = (HttpWebRequest)WebRequest.Create(uri);
         SetTimeouts(webRequest);
         using (var webResponse = webRequest.GetResponse())
         {
            using (var responseStream = webResponse.GetResponseStream())
            {
               var memoryStream = new MemoryStream();
               var buffer = new byte[65536];

               while (true)
               {
                  var bytesRead = responseStream.Read(buffer, 0, buffer.Length);
                  if (bytesRead == 0)
                  {
                     break;
                  }
                  if (memoryStream.Length + bytesRead > MaxLength)
                  {
                     throw new InvalidDataException(Translator.T("Data at '{0}' is longer than the allowed maximum of {1}", uri, MaxLength));
                  }
                  memoryStream.Write(buffer, 0, bytesRead);
               }
               responseStream.Dispose();
               webResponse.Dispose();
               return memoryStream.ToArray();
            }
         }
      }

      void SetTimeouts(HttpWebRequest httpWebRequest)
      {
         if (Timeout != default(TimeSpan))
         {
            httpWebRequest.Timeout = (int)Timeout.TotalMilliseconds;
         }
         else
         {
            httpWebRequest.Timeout = 100000; // 100.000 ms = 1:40
         }
         if (ReadWriteTimeout != default(TimeSpan))
         {
            httpWebRequest.ReadWriteTimeout = (int)ReadWriteTimeout.TotalMilliseconds;
         }
         else
         {
            httpWebRequest.ReadWriteTimeout = 5 * 60 * 1000; // 5 minutes
         }
      }
   }
}
