// Stand-in for Growl for Windows' .NET connector (namespace Growl.Connector), which NuGet does not
// serve: only the members that FacebookGrowler calls, speaking GNTP/1.0 over TCP.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace Growl.Connector
{
    /// <summary>
    /// Sends one GNTP/1.0 message per call to a Growl server and returns its answer.
    /// </summary>
    public class GrowlConnector
    {
        private const int TIMEOUT = 5000;
        private readonly string password;
        private readonly string hostname;
        private readonly int port;

        public delegate void CallbackEventHandler(Response response, CallbackData callbackData, object state);

        /// <summary>
        /// Only socket callbacks raise this; a URL callback is opened by Growl itself.
        /// </summary>
        public event CallbackEventHandler NotificationCallback;

        public GrowlConnector(string password, string hostname, int port)
        {
            this.password = password;
            this.hostname = hostname;
            this.port = port;
        }

        public Response Register(Application application, NotificationType[] notificationTypes)
        {
            StringBuilder message = new StringBuilder();
            List<Resource> resources = new List<Resource>();
            AddHeader(message, "Application-Name", application.Name);
            AddIcon(message, "Application-Icon", application.Icon, resources);
            AddHeader(message, "Notifications-Count", notificationTypes.Length.ToString());
            foreach (NotificationType type in notificationTypes)
            {
                message.Append("\r\n");
                AddHeader(message, "Notification-Name", type.Name);
                AddHeader(message, "Notification-Display-Name", type.DisplayName);
                AddHeader(message, "Notification-Enabled", type.Enabled.ToString());
                AddIcon(message, "Notification-Icon", type.Icon, resources);
            }
            return Send("REGISTER", message, resources);
        }

        public Response Notify(Notification notification)
        {
            return Notify(notification, null);
        }

        public Response Notify(Notification notification, CallbackContext callbackContext)
        {
            StringBuilder message = new StringBuilder();
            List<Resource> resources = new List<Resource>();
            AddHeader(message, "Application-Name", notification.ApplicationName);
            AddHeader(message, "Notification-Name", notification.Name);
            if (!String.IsNullOrEmpty(notification.ID))
                AddHeader(message, "Notification-ID", notification.ID);
            AddHeader(message, "Notification-Title", notification.Title);
            AddHeader(message, "Notification-Text", notification.Text);
            AddIcon(message, "Notification-Icon", notification.Icon, resources);
            if (callbackContext != null)
                AddHeader(message, "Notification-Callback-Target", callbackContext.Url);
            return Send("NOTIFY", message, resources);
        }

        /// <summary>
        /// A CR would let a value end its header line, so values are sent without any.
        /// </summary>
        private static void AddHeader(StringBuilder message, string name, string value)
        {
            message.Append(name).Append(": ").Append((value ?? "").Replace("\r", "")).Append("\r\n");
        }

        private static void AddIcon(StringBuilder message, string name, Resource icon, List<Resource> resources)
        {
            if (icon == null)
                return;
            if (icon.Url != null)
            {
                AddHeader(message, name, icon.Url);
                return;
            }
            AddHeader(message, name, "x-growl-resource://" + icon.Identifier);
            if (!resources.Exists(r => r.Identifier == icon.Identifier))
                resources.Add(icon);
        }

        private Response Send(string messageType, StringBuilder headers, List<Resource> resources)
        {
            MemoryStream message = new MemoryStream();
            Write(message, "GNTP/1.0 " + messageType + " NONE" + KeyHash() + "\r\n" + headers + "\r\n");
            foreach (Resource resource in resources)
            {
                Write(message, "Identifier: " + resource.Identifier + "\r\nLength: " + resource.Data.Length + "\r\n\r\n");
                message.Write(resource.Data, 0, resource.Data.Length);
                Write(message, "\r\n\r\n");
            }
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    if (!client.ConnectAsync(hostname, port).Wait(TIMEOUT))
                        return new Response("200", "TIMED_OUT");
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = TIMEOUT;
                    stream.WriteTimeout = TIMEOUT;
                    message.WriteTo(stream);
                    // Reads only the first answer and then closes the socket, so no later callback
                    // is read and NotificationCallback is never raised in this stub, unlike Growl
                    // for Windows' connector, which raises it for socket callbacks.
                    return ReadResponse(new StreamReader(stream, Encoding.UTF8));
                }
            }
            catch (Exception ex)
            {
                return new Response("201", ex.GetBaseException().Message);
            }
        }

        private static void Write(MemoryStream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// With a password, key = SHA256(password + salt) and the information line carries
        /// SHA256(key) and the salt in hex.
        /// </summary>
        private string KeyHash()
        {
            if (String.IsNullOrEmpty(password))
                return "";
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            byte[] keyBasis = new byte[passwordBytes.Length + salt.Length];
            passwordBytes.CopyTo(keyBasis, 0);
            salt.CopyTo(keyBasis, passwordBytes.Length);
            using (SHA256 sha = SHA256.Create())
                return " SHA256:" + Resource.Hex(sha.ComputeHash(sha.ComputeHash(keyBasis))) + "." + Resource.Hex(salt);
        }

        private static Response ReadResponse(StreamReader reader)
        {
            string informationLine = reader.ReadLine() ?? "";
            Dictionary<string, string> headers = new Dictionary<string, string>();
            string line;
            while (!String.IsNullOrEmpty(line = reader.ReadLine()))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
            }
            if (informationLine.StartsWith("GNTP/1.0 -OK"))
                return new Response();
            string code, description;
            headers.TryGetValue("Error-Code", out code);
            headers.TryGetValue("Error-Description", out description);
            return new Response(code ?? "", description ?? informationLine);
        }
    }

    /// <summary>
    /// An icon: a URL that Growl fetches, or an image sent as binary data after the headers.
    /// </summary>
    public class Resource
    {
        public string Url { get; private set; }
        public byte[] Data { get; private set; }
        public string Identifier { get; private set; }

        public static implicit operator Resource(string url)
        {
            return url == null ? null : new Resource { Url = url };
        }

        public static implicit operator Resource(Image image)
        {
            if (image == null)
                return null;
            MemoryStream png = new MemoryStream();
            lock (image)
                image.Save(png, ImageFormat.Png);
            Resource resource = new Resource { Data = png.ToArray() };
            using (SHA256 sha = SHA256.Create())
                resource.Identifier = Hex(sha.ComputeHash(resource.Data));
            return resource;
        }

        internal static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }

    public class Application
    {
        public string Name;
        public Resource Icon;

        public Application(string name)
        {
            Name = name;
        }
    }

    public class NotificationType
    {
        public string Name;
        public string DisplayName;
        public bool Enabled = true;
        public Resource Icon;

        public NotificationType(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }
    }

    public class Notification
    {
        public string ApplicationName;
        public string Name;
        public string ID;
        public string Title;
        public string Text;
        public Resource Icon;

        public Notification(string applicationName, string notificationName, string id, string title, string text)
        {
            ApplicationName = applicationName;
            Name = notificationName;
            ID = id;
            Title = title;
            Text = text;
        }
    }

    public class CallbackContext
    {
        public string Url;

        public CallbackContext(string url)
        {
            Url = url;
        }
    }

    /// <summary>
    /// The server's answer: OK, or an error code with its description.
    /// </summary>
    public class Response
    {
        public bool IsOK;
        public string ErrorCode;
        public string ErrorDescription;

        public Response()
        {
            IsOK = true;
        }

        public Response(string errorCode, string errorDescription)
        {
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
        }
    }

    public class CallbackData
    {
        public string Result;
        public string NotificationID;
        public string Data;
        public string Type;
    }
}
