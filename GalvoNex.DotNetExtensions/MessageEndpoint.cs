/*
 * Passes serialized objects between processes of the same application. A receiving process starts
 * an endpoint, which creates a hidden message-only window whose title encodes the process id and
 * whether that process is the main one. A sender finds the target window by title with
 * FindMainEndpoint or FindOfProcess, then serializes a MessagePacket with DataContractSerializer.
 * It writes the bytes into a named memory-mapped file and sends a custom window message that
 * carries only the file's number. The receiver's HookProc opens that file, deserializes the
 * packet, and gives it to a pending waiter or to ProcessReceivedMessageAction; the same window
 * answers shutdown queries according to PreventShutdown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GalvoNex.DotNetExtensions
{
  /// <summary>
  /// Communicates between different processes.
  /// 
  /// The main process has a <see cref="MessageEndpoint"/> attached.
  /// If Atlas is started additionally we need to attach a <see cref="MessageEndpoint"/> to it.
  /// 
  /// The additional MessageEndpoint will find the Main Endpoint and can communicate with Main then.
  /// </summary>
  public class MessageEndpoint : IDisposable
  {
    /// <summary>
    /// Window is set only in the process that called Start. Endpoints returned by the Find methods
    /// hold just win32Window, which points at another process's window, and report IsRunning as
    /// false.
    /// </summary>
    private NotificationForm Window;
    private IntPtr win32Window;

    /// <summary>
    /// These three fields form a one-shot hand-off. While waitingForMessage is set, the next
    /// received packet is stored in messagePacket and messageIsReady is raised, instead of calling
    /// ProcessReceivedMessageAction.
    /// </summary>
    private volatile bool waitingForMessage;
    private volatile bool messageIsReady;
    private MessagePacket messagePacket;

    #region Static Constructors

    private const string MainEnding = " (Main)";

    /// <summary>
    /// The title is the only way other processes find this endpoint, and FindMainEndpoint and
    /// FindOfProcess match against exactly this pattern. For example, process 4242 started as main
    /// gets a title ending in "Process 4242 (Main)".
    /// </summary>
    public static string BuildWindowTitleForProcess(int processId, bool isMain)
    {
      string ret = "Atlas Subtitler MessageEndpoint of Process "+processId;
      if (isMain)
      {
        ret += MainEnding;
      }
      return ret;
    }

    #endregion

    #region ctor

    private int processId = -1;

    public MessageEndpoint(bool isMain, Action<MessagePacket> processReceivedDataAction = null)
    {
      IsMain = isMain;
      // The id is taken at construction so that Start and Stop can assert they run in the same
      // process. The Find methods overwrite it with the target's id.
      processId = (int)Win32.GetCurrentProcessId();
      ProcessReceivedMessageAction = processReceivedDataAction;
    }

    #endregion

    public bool IsMain { get; private set; }

    public int ProcessId
    {
      get { return processId; }
    }

    public bool IsRunning
    {
      get { return Window != null; }
    }

    public bool PreventShutdown { get; set; }

    #region Start, Stop

    public void Start()
    {
      // Only an endpoint whose processId is the current process may start, and only while it has
      // no window yet.
      Assertions.Assert(processId == (int)Win32.GetCurrentProcessId(), "for this process");
      Assertions.Assert(Window == null, "not already");

      // The form is placed off-screen, sized to zero and made fully transparent, so the brief Show
      // below is not visible to the user.
      Window = new NotificationForm(HookProc);
      Window.ShowInTaskbar = false;
      Window.Left = 20000;
      Window.Top = 20000;
      Window.Width = 0;
      Window.Height = 0;
      Window.ShowIcon = false;
      Window.MinimizeBox = false;
      Window.MaximizeBox = false;
      Window.Opacity = 0;
      Window.Text = BuildWindowTitleForProcess(processId, IsMain);
      // Show followed by Hide makes the form create its native window without leaving it visible.
      Window.Show();
      Window.Hide();

      win32Window = Window.Handle;

      // Reparenting to HWND_MESSAGE turns the form into a message-only window, the kind that
      // FindWindowEx with HWND_MESSAGE enumerates in the Find methods.
      Win32.SetParent(win32Window, Win32.HWND_MESSAGE);
    }

    public void Stop()
    {
      Assertions.Assert(processId == (int)Win32.GetCurrentProcessId(), "for this process");
      // Calling Stop on an endpoint that never started, or that is already stopped, does nothing.
      if (Window != null)
      {
        Window.Close();
        Window = null;
        win32Window = IntPtr.Zero;
      }
    }

    #endregion

    public bool Exists
    {
      get
      {
        IntPtr handle = win32Window; // Do not update in a debug watch window!
        
        // The stored handle is checked against the system, so this also works for endpoints found
        // in other processes and becomes false once the target window is destroyed.
        if(!Win32.IsWindow(win32Window))
        {
          return false;
        }

        return true;
      }
    }

    delegate IntPtr HookProcDelegate(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled);

    class NotificationForm : Form
    {
      HookProcDelegate delegateProc;

      public NotificationForm(HookProcDelegate delegateProc)
      {
        this.delegateProc = delegateProc;

        Win32.SetParent(this.Handle, Win32.HWND_MESSAGE);
      }

      protected override void WndProc(ref Message m)
      {
        // Only the endpoint message and WM_QUERYENDSESSION are routed to the delegate. Its return
        // value becomes the message result, and default processing still runs when the delegate
        // leaves handled unset.
        if(m.Msg.IsOneOf((int)Win32.Message.ATLAS_ENDPOINTMESSAGE, (int)Win32.Message.WM_QUERYENDSESSION))
        {
          bool handled = false;
          m.Result = delegateProc(m.HWnd, m.Msg, m.WParam, m.LParam, ref handled);

          if (!handled)
          {
            base.WndProc(ref m);
          }
        }
        else
        {
          base.WndProc(ref m);
        }
      }

      protected override void OnClosed(EventArgs e)
      {
        base.OnClosed(e);
          
        // The delegate is dropped on close, so the form no longer refers to the endpoint's
        // HookProc.
        delegateProc = null;
      }
    }

    private IntPtr HookProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      Win32.Message message = (Win32.Message)msg;
      switch(message)
      {
        case Win32.Message.WM_QUERYENDSESSION:
          {
            // See https://learn.microsoft.com/en-us/windows/win32/shutdown/wm-queryendsession
            if (lParam == IntPtr.Zero)
            {
              // A zero lParam marks a shutdown or restart query rather than a logoff. Answering 0
              // asks the system not to end the session, and 1 allows it. Other queries go on to
              // default handling.
              handled = true;
              if (PreventShutdown)
              {
                return (IntPtr)0;
              }
              return (IntPtr)1;
            }

            break;
          }
        case Win32.Message.ATLAS_ENDPOINTMESSAGE:
          {
            if (ApplicationHelper.Trace) Log.Info("Received Interprocess Message");

            // A message is read only when something can consume it; otherwise the shared memory is
            // never opened and 0 is returned.
            if (this.waitingForMessage || this.ProcessReceivedMessageAction != null)
            {
              MessagePacket msgPacket = null;

              // wParam carries only the number chosen by PostData. The payload lives in the
              // memory-mapped file named with that number, which the sender created before
              // sending.
              int dataId = (int)wParam;
              var name = "AtlasEndpointMessageData" + dataId;
              using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting(name))
              {
                using (MemoryMappedViewAccessor dataAccessor = mmf.CreateViewAccessor())
                {
                  // The layout mirrors PostData: a 4-byte length at offset 0, followed by that
                  // many packet bytes from offset 4. For example, a 300-byte packet fills bytes 4
                  // to 303.
                  int byteCount = dataAccessor.ReadInt32(0);
                  byte[] bytes  = new byte[byteCount];

                  dataAccessor.ReadArray<byte>(4, bytes, 0, byteCount);

                  // Passing null selects FromByteArray's default known types, so the packet's
                  // Object can be an ArgumentsAndOptions or a MessageReply.
                  msgPacket = MessagePacket.FromByteArray(bytes, null);
                }
              }

              // A pending waiter takes precedence over the callback. The flag is cleared so that
              // only the first packet after a wait is captured.
              if (this.waitingForMessage)
              {
                this.messagePacket    = msgPacket;
                this.messageIsReady   = true;
                this.waitingForMessage = false;
              }
              else
              {
                this.ProcessReceivedMessageAction(msgPacket);
              }

              handled = true;
              // Returning 1 marks the packet as consumed.
              return (IntPtr)1;
            }

            break;
          }
      }

      return IntPtr.Zero;
    }

    public Action<MessagePacket> ProcessReceivedMessageAction { get; set; }

    #region Search

    public static MessageEndpoint FindMainEndpoint(string applicationTitle = null)
    {
      // Any title with the given application prefix and the main suffix matches, whatever process
      // number stands between them.
      string baseString = (applicationTitle??"Atlas Subtitler")+" MessageEndpoint of Process ";

      IntPtr result = IntPtr.Zero;
      IntPtr windowHandle = IntPtr.Zero;

      do
      {
        // Each call continues after the previous handle, walking all message-only windows until it
        // returns zero. The first main endpoint found wins.
        windowHandle = Win32.FindWindowEx(Win32.HWND_MESSAGE, windowHandle, null, null);
        if(windowHandle == IntPtr.Zero) break;
        string windowTitle = Win32.GetWindowTextTimeLimited(windowHandle);
        if(windowTitle.StartsWith(baseString) && windowTitle.EndsWith(MainEnding))
        {
          result = windowHandle;
          break;
        }
      } while(true);

      if(result != IntPtr.Zero)
      {
        // The returned object only wraps the foreign window handle and the id of the process that
        // owns it; it is used for posting, not started for receiving.
        MessageEndpoint ret = new MessageEndpoint(true);

        ret.win32Window = result;

        uint processId;
        Win32.GetWindowThreadProcessId(result, out processId);
        ret.processId = (int)processId;
        return ret;
      }

      return null;
    }

    public static MessageEndpoint FindOfProcess(int processId)
    {
      // For a process that has ended, null is returned at once without searching any windows.
      if (!Win32.IsProcessStillActive((uint)processId)) return null;

      IntPtr windowHandle = IntPtr.Zero;
      bool isMain = false;

      // The space before the number keeps process 42 from matching a title that ends in process
      // 142. Matching only the ending lets any application prefix through.
      string baseString   = " MessageEndpoint of Process "+processId;
      string baseStringM = baseString + MainEnding;

      IntPtr result = IntPtr.Zero;
      
      do
      {
        windowHandle = Win32.FindWindowEx(Win32.HWND_MESSAGE, windowHandle, null, null);
        if(windowHandle == IntPtr.Zero) break;
        string windowTitle = Win32.GetWindowTextTimeLimited(windowHandle);
        if(windowTitle.EndsWith(baseString) || windowTitle.EndsWith(baseStringM))
        {
          result = windowHandle;
          // isMain is taken from the found title, so the returned endpoint reports whether that
          // process started its endpoint as main.
          isMain = windowTitle.EndsWith(MainEnding);
          break;
        }
      } while(true);

      if(result != IntPtr.Zero)
      {
        MessageEndpoint ret = new MessageEndpoint(isMain);
        ret.win32Window = result;
        ret.processId   = processId;
        return ret;
      }

      return null;
    }

    #endregion

    #region Post Message

    public bool Post(object obj, uint timeoutMs = 5000, Guid conversationId = new Guid())
    {
      if (ApplicationHelper.Trace) Log.Info("Posting Interprocess Message");

      // A missing destination window gives false before anything is serialized.
      if (!Win32.IsWindow(this.win32Window) )
      {
         if (ApplicationHelper.Trace) Log.Info("Destination window not there");
        return false;
      }

      bool ret = false;
      
      // The packet records the sender's process id and the object's full type name alongside the
      // object; obj must not be null.
      MessagePacket msgPacket = new MessagePacket(obj, conversationId);

      byte[] bytes = msgPacket.ToByteArray();
      
      IntPtr result = this.PostData(win32Window, bytes, timeoutMs);
      
      // The value compared is the receiver's answer passed back by PostData, so exactly 1, a
      // consumed packet, counts as success and any other value counts as failure.
      if (result == ((IntPtr)1))
      {
        if (ApplicationHelper.Trace) Log.Info("Post success");
        ret = true;
      }
      else
      {
        if (ApplicationHelper.Trace) Log.Info("Post error " + result);
      }

      return ret;
    }

    private IntPtr PostData(IntPtr hWnd, byte[] bytes, uint timeoutMs = 5000)
    {
      // Use a memory mapped file, because passing data via window messages is only possible with extremely much effort: See examples for WM_COPYDATA

      MemoryMappedFile file = null;
      int dataIndex = 0;
      while(true)
      {
        try
        {
          // A random number names the shared memory. Any IOException from CreateNew, such as one
          // for an existing name, makes the loop try another number.
          dataIndex = Randoms.Singleton.Next(int.MaxValue);
          // The capacity is 4 bytes for the length prefix plus the packet bytes.
          file = MemoryMappedFile.CreateNew("AtlasEndpointMessageData" + dataIndex, 4+bytes.Length);
        }
        catch(IOException)
        {
          continue;
        }
        break;
      }

      using (MemoryMappedViewAccessor accessor = file.CreateViewAccessor())
      {
        // The length is written at offset 0 and the packet from offset 4, the layout HookProc
        // reads back.
        accessor.Write(0, bytes.Length);
        accessor.WriteArray(4, bytes, 0, bytes.Length);
      }

      IntPtr result;

      // SendMessageTimeout blocks until the receiver's window procedure returns or timeoutMs
      // elapses. Only the file number travels in wParam.
      IntPtr ret = Win32.SendMessageTimeout(hWnd, Win32.Message.ATLAS_ENDPOINTMESSAGE, (IntPtr)dataIndex, IntPtr.Zero, Win32.SMTOFlags.SMTO_NORMAL, timeoutMs, out result);

      if(ret == IntPtr.Zero)
      {
        int err = Win32.GetLastError();
        if (ApplicationHelper.Trace) Log.Info("SendMessageTimeout error "+err );
      }
      else
      {
        // The receiver's HookProc has returned, so the file is read and its answer is in result.
        // After a timeout the receiver may still open the file, so it is then left open.
        file.Dispose();
        ret = result;
      }

      return ret;
    }

    #endregion

    public string UserTitle
    {
      get
      {
        return Translator.T("{0} message endpoint of process {1}", ApplicationHelper.ApplicationFriendlyTitle, this.processId);
      }
    }

    #region Object Methods
    
    public override string ToString()
    {
      // For example, a main endpoint on window 0x1A2B of process 4242 reads "Window 1A2B of
      // process 4242 (Main)".
      string ret = "Window "+win32Window.ToHexString()+" of process "+processId;
      if (IsMain)
      {
        ret += MainEnding;
      }

      return ret;
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// dispose state
    /// </summary>
    protected bool m_IsDisposed;

    ~MessageEndpoint()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Calls after the first do nothing. The window is closed only on an explicit Dispose,
      // because a finalizer must not touch other managed objects such as the form.
      if(!m_IsDisposed)
      {
        if(disposing)
        {
          if(this.Window != null)
          {
            this.Window.Close();
          }
        }

        // The stored packet and its object are released on both the Dispose and the finalizer
        // path.
        if(this.messagePacket != null)
        {
          this.messagePacket.Object = null;
          this.messagePacket        = null;
        }
      }

      m_IsDisposed = true;
    }

    #endregion
  }

  /// <summary>
  /// The wire format for endpoint messages, written as XML by DataContractSerializer. The declared
  /// known types let ArgumentsAndOptions and MessageReply travel in the object-typed Object member.
  /// </summary>
  [Serializable]
  [DataContract]
  [KnownType(typeof(ArgumentsAndOptions))]
  [KnownType(typeof(MessageReply))]
  public class MessagePacket
  {
    #region Properties

    public const int CurrentVersion = 0;

    [DataMember]
    public int               Version           { get; set; }
    [DataMember]
    public Guid              ConversationId    { get; set; }
    [DataMember]
    public int               SourceProcessId   { get; set; }
    [DataMember]
    public string            ClassName         { get; set; }
    [DataMember]
    public object            Object            { get; set; }

    #endregion

    #region ctor

    public MessagePacket()
    { }

    public MessagePacket(object obj, Guid conversationId)
    {
      this.Version         = CurrentVersion;
      this.ConversationId  = conversationId;
      this.SourceProcessId = ((int)Win32.GetCurrentProcessId());
      this.ClassName       = obj.GetType().FullName;
      this.Object          = obj;
    }

    #endregion

    public byte[] ToByteArray()
    {
      using(MemoryStream ms = new MemoryStream())
      {
        // The object's own runtime type is added as a known type, so any data contract type can be
        // written. The reader in FromByteArray, however, defaults to the two declared types only.
        var knownTypes = new List<Type>{this.Object.GetType()};
        XmlObjectSerializer ser = new DataContractSerializer(typeof(MessagePacket), knownTypes);
        ser.WriteObject(ms, this);

        ms.Flush();
        return ms.ToArray();
      }
    }

    public static MessagePacket FromByteArray(byte[] bytes, List<Type> knownTypes = null)
    {
      using(MemoryStream ms = new MemoryStream(bytes))
      {
        if (knownTypes == null)
        {
          // Without an explicit list, only ArgumentsAndOptions and MessageReply are accepted,
          // which matches what HookProc passes on.
          knownTypes = new List<Type> { typeof(ArgumentsAndOptions), typeof(MessageReply) };
        }

        XmlObjectSerializer ser = new DataContractSerializer(typeof(MessagePacket), knownTypes);
        return (MessagePacket)ser.ReadObject(ms);
      }
    }
  }

  [Serializable]
  [DataContract]
  public class MessageReply
  {
    [DataMember]
    public string Text         { get; set; }
    [DataMember]
    public int    ErrorCode    { get; set; }

    public MessageReply()
    { }

    public void AddLine(string line)
    {
      // The first call just sets Text, and later lines are joined with newlines, so "a" and then
      // "b" give "a", a newline, then "b".
      if(this.Text == null)
      {
        this.Text = line;
      }
      else
      {
        this.Text = this.Text + Environment.NewLine + line;
      }
    }
  }

}
