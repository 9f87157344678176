/*
 * Sends a command to a separately running server program and waits for its answer without blocking
 * the caller. CallServer looks for the server's main message endpoint. If none is found, it starts
 * the executable beside this assembly and polls until the endpoint appears or the user gives up.
 * It then posts the verb, arguments and options under a fresh conversation id. A reply endpoint
 * and a one-shot timer, both kept in static fields, wait for the answer: ReplyReceived matches the
 * id, tears both down and shows the text, while ReplyTimerElapsed asks whether to keep waiting.
 * Because this state is static, a later call overwrites the owner window and conversation id of an
 * earlier one. CallServerAsProcess only launches the executable with a command line.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

#endregion

namespace GalvoNex.DotNetExtensions
{
    /// <summary>
    ///     Client that forwards commands to the Atlas Subtitler server application.
    /// </summary>
    internal static class AtlasClient
    {
        /// <summary>
        ///     Handle of the window that owns message boxes.
        /// </summary>
        private static IntPtr m_OwnerWindow;

        /// <summary>
        ///     Endpoint receiving the server's reply.
        /// </summary>
        private static MessageEndpoint m_ReplyEndpoint;

        /// <summary>
        ///     Id of the current request, used to match the reply.
        /// </summary>
        private static Guid m_ConversationId;

        /// <summary>
        ///     Timer watching for a reply within the timeout.
        /// </summary>
        private static System.Timers.Timer m_ReplyTimer;

        /// <summary>
        ///     When <c>true</c> a successful reply text is shown to the user.
        /// </summary>
        private static bool m_DisplayAnswer;


        /// <summary>
        ///     Sends a command to the server. Starts the server when it is not running yet.
        /// </summary>
        /// <param name="ownerWindow">handle of the window owning message boxes</param>
        /// <param name="verb">the command</param>
        /// <param name="arguments">the command's arguments</param>
        /// <param name="displayAnswer">when <c>true</c> a successful reply is displayed</param>
        /// <param name="options">additional options for the command</param>
        /// <param name="timeoutSeconds">seconds to wait for the server</param>
        internal static void CallServer(IntPtr ownerWindow, string verb, IEnumerable<string> arguments,
            bool displayAnswer = false, ArgumentList options = null, int timeoutSeconds = 60)
        {
            // Kept in a static field because ReplyReceived and ReplyTimerElapsed show message
            // boxes long after this call has returned.
            m_OwnerWindow = ownerWindow;
            try
            {
                if (ApplicationHelper.Trace)
                {
                    Log.Info("Calling Atlas Subtitler");
                }

                // A null result means no server endpoint was found, which is the only case in
                // which a new process is started.
                var serverEndpoint = MessageEndpoint.FindMainEndpoint(null);
                if (serverEndpoint == null)
                {
                    if (ApplicationHelper.Trace)
                    {
                        Log.Info("Starting new instance");
                    }

                    Process process = null;
                    try
                    {
                        // Process.Close in the finally block only releases this process handle, so
                        // the started server keeps running after it.
                        process = Process.Start(ServerPathName, "/Show /Stay");
                        if (ApplicationHelper.Trace)
                        {
                            Log.Info("Process started");
                        }

                        // Blocks until the new process is idle for input, which gives the server
                        // time to come up before the polling below.
                        process.WaitForInputIdle();
                    }
                    finally
                    {
                        if (process != null)
                        {
                            process.Close();
                        }
                    }

                    // Wait for the server; the user may extend the waiting time
                    while (true)
                    {
                        // The deadline is recomputed on each outer pass, so every Yes grants
                        // another full timeoutSeconds. For example, 60 seconds of polling at 500
                        // ms gives about 120 connection attempts per round.
                        var deadline = DateTime.Now.AddSeconds(timeoutSeconds);
                        while (serverEndpoint == null && DateTime.Now < deadline)
                        {
                            Thread.Sleep(500);
                            if (ApplicationHelper.Trace)
                            {
                                Log.Info("Connecting again");
                            }

                            serverEndpoint = MessageEndpoint.FindMainEndpoint(null);
                        }

                        if (ApplicationHelper.Trace)
                        {
                            Log.Info("Endpoint found");
                        }

                        if (serverEndpoint != null)
                        {
                            break;
                        }

                        // Reached only when the deadline passed without an endpoint. Answering No
                        // returns before anything is sent, and no reply endpoint or timer is
                        // created.
                        var question = Translator.T(
                            "{0} server didn't respond for a long time. Do you want to give it more time?",
                            "Atlas Subtitler");
                        if (MessageBox.Show(NativeWindow.FromHandle(m_OwnerWindow), question, ExtensionTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            Log.Info("Wait for server reply aborted");
                            return;
                        }
                    }
                }

                if (ApplicationHelper.Trace)
                {
                    Log.Info("Sending arguments to " + serverEndpoint);
                }

                var commandLine = new StringList(verb);
                commandLine.AddRange(arguments, "{0}");
                // The request always gets its own new ArgumentList, so it carries a list even when
                // options is null or is rejected by IsVisible.
                var optionList = new ArgumentList();
                if (Objects.IsVisible(options))
                {
                    optionList.AddRange(options);
                }

                var request = new ArgumentsAndOptions(commandLine, optionList);

                // The reply endpoint is created once and reused by later calls. It is set back to
                // null only after a matching reply or after the user stops waiting, and the next
                // call then creates a fresh one.
                if (m_ReplyEndpoint == null)
                {
                    if (ApplicationHelper.Trace)
                    {
                        Log.Info("Creating reply endpoint");
                    }

                    m_ReplyEndpoint = new MessageEndpoint(false, null);
                    m_ReplyEndpoint.Start();
                    m_ReplyEndpoint.ProcessReceivedMessageAction = ReplyReceived;
                    if (ApplicationHelper.Trace)
                    {
                        Log.Info("Reply endpoint '" + m_ReplyEndpoint + "' started'");
                    }
                }

                // A new id for every call; ReplyReceived drops any packet carrying a different id,
                // so only the most recent request's reply is handled.
                m_ConversationId = Guid.NewGuid();
                // The post timeout is in milliseconds, so 60 seconds becomes 60000. When posting
                // fails, the user sees an error box and no reply timer is started.
                if (serverEndpoint.Post(request, (uint)(timeoutSeconds * 1000), m_ConversationId))
                {
                    if (ApplicationHelper.Trace)
                    {
                        Log.Info("Message posted");
                    }

                    // Set only after a successful post, so a failed call leaves the previous
                    // request's display choice in place.
                    m_DisplayAnswer = displayAnswer;
                    if (m_ReplyTimer == null)
                    {
                        // AutoReset false makes the timer fire once per Start; ReplyTimerElapsed
                        // restarts it explicitly when the user wants to wait longer.
                        m_ReplyTimer = new System.Timers.Timer();
                        m_ReplyTimer.AutoReset = false;
                        m_ReplyTimer.Elapsed += ReplyTimerElapsed;
                    }

                    // The interval is reset on every call, so the latest timeoutSeconds applies
                    // even to a reused timer.
                    m_ReplyTimer.Interval = timeoutSeconds * 1000;
                    m_ReplyTimer.Start();
                }
                else
                {
                    if (ApplicationHelper.Trace)
                    {
                        Log.Info("Posting failed");
                    }

                    var message = Translator.T("{0} server didn't accept the request in time", "Atlas Subtitler");
                    MessageBox.Show(NativeWindow.FromHandle(m_OwnerWindow), message, ExtensionTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    if (ApplicationHelper.Trace)
                    {
                        Log.Info("Messagebox closed");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the sequence, including a failed process start, is only logged;
                // the caller never receives an exception.
                Log.Exception(ex);
            }
        }


        /// <summary>
        ///     Called when the server didn't reply in time. Lets the user decide whether to wait longer.
        /// </summary>
        private static void ReplyTimerElapsed(object sender, EventArgs e)
        {
            // The field may already have been cleared by a reply or by an earlier No, so a late
            // Elapsed event does nothing.
            if (m_ReplyTimer == null)
            {
                return;
            }

            m_ReplyTimer.Stop();

            // If the server endpoint has vanished, waiting is pointless. The method returns
            // without restarting the timer, so no further prompt appears.
            if (MessageEndpoint.FindMainEndpoint(null) == null)
            {
                var message = Translator.T("{0} server was ended before it could send back a reply",
                    "Atlas Subtitler");
                MessageBox.Show(NativeWindow.FromHandle(m_OwnerWindow), message, ExtensionTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            var question = Translator.T(
                "{0} server didn't respond for a long time. Do you want to give it more time?",
                "Atlas Subtitler");
            // Yes restarts the one-shot timer with the same interval. No stops the reply endpoint
            // and drops the timer so that the next CallServer builds both anew.
            if (MessageBox.Show(NativeWindow.FromHandle(m_OwnerWindow), question, ExtensionTitle,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (m_ReplyTimer != null)
                {
                    m_ReplyTimer.Start();
                }
            }
            else
            {
                Log.Info("Server reply wait loop aborted by user");
                if (m_ReplyEndpoint != null)
                {
                    m_ReplyEndpoint.Stop();
                    m_ReplyEndpoint = null;
                }

                if (m_ReplyTimer != null)
                {
                    m_ReplyTimer.Elapsed -= ReplyTimerElapsed;
                    m_ReplyTimer = null;
                }
            }
        }


        /// <summary>
        ///     Handles the server's reply and displays its text when appropriate.
        /// </summary>
        private static void ReplyReceived(MessagePacket replyPacket)
        {
            if (ApplicationHelper.Trace)
            {
                Log.Info("Reply received");
            }

            // Replies belonging to other conversations are ignored, and the reply timer keeps
            // running for the current one.
            if (replyPacket.ConversationId != m_ConversationId)
            {
                return;
            }

            if (ApplicationHelper.Trace)
            {
                Log.Info("Reply is for our conversation");
            }

            // Teardown happens before the text is inspected, so even a reply with empty text ends
            // the wait.
            if (m_ReplyTimer != null)
            {
                m_ReplyTimer.Stop();
                m_ReplyTimer.Elapsed -= ReplyTimerElapsed;
                m_ReplyTimer = null;
            }

            if (m_ReplyEndpoint != null)
            {
                m_ReplyEndpoint.Stop();
                m_ReplyEndpoint = null;
            }

            // The packet's object is cast directly to MessageReply.
            var reply = (MessageReply)replyPacket.Object;
            // Invisible text means nothing is shown, whatever the error code is.
            if (!reply.Text.IsVisible())
            {
                return;
            }

            var boxTitle = Translator.T("{0} Server", "Atlas Subtitler");
            // Error code 0 counts as success and is shown only when displayAnswer was requested;
            // any other code is always shown with an error icon.
            if (reply.ErrorCode == 0)
            {
                if (m_DisplayAnswer)
                {
                    IWin32Window owner = NativeWindow.FromHandle(m_OwnerWindow);
                    // The box is shown in a separate task, so this handler returns without waiting
                    // for the user to close it.
                    Task.Factory.StartNew(() => MessageBox.Show(owner, reply.Text, boxTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk));
                }
            }
            else
            {
                IWin32Window owner = NativeWindow.FromHandle(m_OwnerWindow);
                Task.Factory.StartNew(() => MessageBox.Show(owner, reply.Text, boxTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand));
            }
        }


        /// <summary>
        ///     Starts the server as a new process with the given command line.
        /// </summary>
        /// <param name="ownerWindow">handle of the window owning message boxes</param>
        /// <param name="arguments">command line arguments</param>
        public static void CallServerAsProcess(IntPtr ownerWindow, string arguments)
        {
            // Unlike CallServer, this neither checks for a running server nor waits for one. A
            // start failure is reported to the user in a message box instead of only being logged.
            if (ApplicationHelper.Trace)
            {
                Log.Info("Calling " + Strings.QuoteDos(ServerPathName) + " " + Strings.QuoteDos(arguments));
            }

            Process process = null;
            try
            {
                process = Process.Start(ServerPathName, arguments);
                if (ApplicationHelper.Trace)
                {
                    Log.Info("Process started");
                }
            }
            catch (Exception ex)
            {
                var message = Translator.T("Starting a new instance of {0} failed: {1}", "Atlas Subtitler", ex);
                MessageBox.Show(NativeWindow.FromHandle(ownerWindow), message, ExtensionTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                if (process != null)
                {
                    process.Close();
                }
            }
        }


        /// <summary>
        ///     Full path of the server executable, located beside this assembly.
        /// </summary>
        internal static string ServerPathName
        {
            get
            {
                // Resolved from the location of the executing assembly, so the server executable
                // must be installed in the same directory.
                return Path.Combine(Paths.GetDirectory(Assembly.GetExecutingAssembly().Location),
                    "Atlas Subtitler.exe");
            }
        }


        /// <summary>
        ///     Title for message boxes of this extension.
        /// </summary>
        private static string ExtensionTitle
        {
            // Joins the fixed program name with a translated suffix, so only the suffix changes
            // with the language.
            get { return "Atlas Subtitler" + Translator.T(" Explorer Extension"); }
        }
    }
}
