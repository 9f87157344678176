#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using JetBrains.Annotations;

#endregion

namespace GalvoNex.DotNetExtensions
// DotNetExtensions
{
    /// <summary>
    ///     Exception with fields that supply additional context information.
    /// </summary>
    [Serializable]
    public class ArgumentedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentedException"/> class.
        /// </summary>
        public ArgumentedException(string message)
            : base(message)
        {
            
        }
        
        
        /// <summary>
        ///     Initializes a new instance of the <see cref="ArgumentedException" /> class.
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="arguments">additional context information as a list of name/value pairs</param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public ArgumentedException([CanBeNull] string message, [NotNull] [ItemNotNull] params Argument[] arguments)
            : this(message.ReplacePlaceholders(arguments), null, arguments)
        {
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="ArgumentedException" /> class.
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="innerException">preceding exception this exception wraps up</param>
        /// <param name="arguments">additional context information as a list of name/value pairs</param>
        /// <remarks>
        ///     The data send as arguments are included into the translation dictionary even with the same
        ///     <paramref name="message">original message</paramref>.
        ///     Any extraction of plain text or comparing the exception should remove the arguments first.
        /// </remarks>
        public ArgumentedException([CanBeNull] string message, [CanBeNull] Exception innerException,
            [NotNull] [ItemNotNull] params Argument[] arguments)
            : base(message.ReplacePlaceholders(arguments), innerException)
        {
            AddArguments(arguments);
        }


        /// <summary>Initializes a new instance of the <see cref="ArgumentedException"/> class.</summary>
        public ArgumentedException()
        {
        }
        
        
        /// <summary>Initializes a new instance of the <see cref="ArgumentedException"/> class.</summary>
        public ArgumentedException(String message, Exception innerException) : base(message, innerException)
        {
        }
        
        
        /// <summary>Initializes a new instance of the <see cref="ArgumentedException"/> class.</summary>
        protected ArgumentedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        
        

        /// <summary>
        ///     Adds additional context information as a list of name/value pairs that helps to understand the context of the
        ///     exception.
        /// </summary>
        public void AddArguments([CanBeNull] [ItemNotNull] params Argument[] arguments)
        {
            foreach (var argument in arguments)
            {
                if (argument.Value == null)
                {
                    this.AddData(argument.Name, "<null>");
                }
                else if (argument.Value.GetType().IsSerializable)
                {
                    this.AddData(argument.Name, argument.Value);
                }
                else
                {
                    this.AddData(argument.Name, argument.Value + " (Type = " + argument.Value.GetType().Name + ")");
                }
            }
        }
    }


    /// <summary>Methods supporting exception handling.</summary>
    public static class Exceptions
    {
        /// <summary>
        ///     Adds data to an <see cref="Exception">exception's</see> <see cref="Exception.Data" />.
        /// </summary>
        /// <param name="ex">the exception</param>
        /// <param name="key">key for the data entry</param>
        /// <param name="value">
        ///     value for the data entry. Can be <c>null</c>, in that case the data entry value is ignored during
        ///     translation
        /// </param>
        public static void AddData([NotNull] this Exception ex,
            [NotNull] string key, [CanBeNull] object value)
        {
            var indexToCreate = 0;
            string indexedKey;
            IDictionary collection = ex.Data;
            while (true)
            {
                // Don't suffix a 0 for the first index
                var index = indexToCreate == 0 ? string.Empty : indexToCreate.ToString();

                indexedKey = key + index;

                indexToCreate++;

                if (!collection.Contains(indexedKey))
                {
                    break;
                }
            }

            // NULLs get special treatment
            if (value == null)
            {
                ex.Data.Add(indexedKey, value);
                return;
            }

            try
            {
                ex.Data.Add(indexedKey, value);
            }
            catch
            {
                // The type may not be serializable which causes the Add method to throw an exception:
                // SerializationException
                // "Type 'MyApp.MyDataType, MyApp' in Assembly 'MyApp, Version=1.0.7023.30054, Culture=neutral, PublicKeyToken=null' is not marked as serializable."
                // So simply convert it into its string representation in this case
                ex.Data.Add(indexedKey, Convert.ToString(value) + " [not serializable]");
            }
        }


        /// <summary>
        ///     Adds data to an <see cref="Exception">exception's</see> <see cref="Exception.Data" />.
        /// </summary>
        /// <param name="ex">the exception</param>
        /// <param name="arguments">
        ///     the arguments. Arguments with value <c>null</c> are included into the data with value
        ///     <c>null</c>
        /// </param>
        public static void AddData([NotNull] this Exception ex, [NotNull] [ItemNotNull] params Argument[] arguments)
        {
            foreach (var argument in arguments)
            {
                ex.AddData(argument.Name, argument.Value);
            }
        }


        /// <summary>
        ///     Builds an exception text including all inner exceptions and with configurable details.
        /// </summary>
        /// <param name="exception">the exception</param>
        /// <param name="showStackTrace">when <c>true</c> all stack trace information is displayed</param>
        /// <param name="showData">
        ///     when <c>true</c> slot data (<see cref="Exception.Data" /> fields) is displayed
        /// </param>
        /// <returns>the exception text</returns>
        [NotNull]
        public static string ToText([NotNull] this Exception exception, bool showStackTrace = true,
            bool showData = true)
        {
            var messages = new StringBuilder();
            var stackTrace = new StringBuilder();
            var excludedProperties = new StringList("Data", "InnerException", "StackTrace", "ExtensionData");

            DumpException(exception, showStackTrace, showData, messages, stackTrace, excludedProperties);

            if (showStackTrace)
            {
                messages.AppendLine();
                messages.AppendLine("=========================================================");
                messages.AppendLine();
                messages.Append(stackTrace.ToString());
            }

            return messages.ToString();
        }


        /// <summary>
        ///     Auxiliary to <see cref="ToText" />.
        /// </summary>
        private static void DumpException([NotNull] Exception exception, bool showStackTrace, bool showData,
            [NotNull] StringBuilder messages, [NotNull] StringBuilder stackTrace,
            [NotNull] StringList excludedProperties)
        {
            if (messages.Length > 0)
            {
                // Show separator after the first exception
                messages.AppendLine(
                    "-------------------------------------------------------------------------------------------------------------------------");
            }

            // Exception type
            messages.AppendLine("Type: " + exception.GetType().Name);

            // Exception fields 
            var dump = Reflections.DumpObject(exception, excludedProperties);
            messages.AppendLine(dump.ChangeIndentation(4, 2, 2));

            if (showData)
            {
                // Exception data 
                if (exception.Data.Count > 0)
                {
                    messages.AppendLine("Exception Data:");
                    foreach (DictionaryEntry data in exception.Data)
                    {
                        string value;
                        string typeText = null;
                        try
                        {
                            value = data.Value.ToSymbolString();
                            if (data.Value != null)
                            {
                                typeText = " [" + data.Value.GetType().Name + "]";
                            }
                        }
                        catch (Exception ex)
                        {
                            // Without this catch an exception here didn't reveal which exception failed
                            value = Translator.T("*** Exception getting the value: {0}", ex.Message);
                        }

                        // Idea: Give parameters two blanks before to force integration into one string
                        var entryText = "  {0} = {1}{2}".FormatSafe(data.Key, value, typeText);
                        messages.AppendLine(entryText);
                    }
                }

                // Win32Exception is not serializable. So add these information explicitly
                if (exception is Win32Exception)
                {
                    var wze = (Win32Exception)exception;
                    if (wze.NativeErrorCode != 0)
                    {
                        messages.AppendLine();
                        messages.Append("Win32Exception Data:");
                        messages.AppendLine(" NativeErrorCode = " + wze.NativeErrorCode);
                    }
                }

                // ReflectionTypeLoadException is not serializable. So add these information explicitly
                if (exception is ReflectionTypeLoadException)
                {
                    var rtle = (ReflectionTypeLoadException)exception;
                    if (rtle.LoaderExceptions != null)
                    {
                        foreach (var loaderException in rtle.LoaderExceptions.Where(l => l != null))
                        {
                            messages.AppendLine();
                            messages.AppendLine("ReflectionTypeLoadException LoaderException Data:");
                            DumpException(loaderException, false, true, messages, stackTrace, excludedProperties);
                        }
                    }
                }
            }

            if (showStackTrace)
            {
                // Build combined stacktrace
                stackTrace.Insert(0, Environment.NewLine);
                stackTrace.Insert(0, exception.BuildStackTraceWithOffsets());
                stackTrace.Insert(0, Environment.NewLine);
                stackTrace.Insert(0, exception.GetType().Name);
                stackTrace.Insert(0, "---> ");
            }

            // InnerException (an AggregateException's is the first of its InnerExceptions below)
            if (exception.InnerException != null && !(exception is AggregateException))
            {
                DumpException(exception.InnerException, showStackTrace, showData, messages, stackTrace,
                    excludedProperties);
            }

            // InnerExceptions
            if (exception is AggregateException)
            {
                var aggregateException = (AggregateException)exception;
                if (aggregateException.InnerExceptions != null)
                {
                    foreach (var innerException in aggregateException.InnerExceptions)
                    {
                        DumpException(innerException, showStackTrace, showData, messages, stackTrace, excludedProperties);
                    }
                }
            }
        }


        /// <summary>
        ///     Builds an internal stack trace including the offsets for debugging in contrast to the original stack trace.
        /// </summary>
        /// <param name="exception">exception. An empty string is returned when there is no stack trace</param>
        public static string BuildStackTraceWithOffsets(this Exception exception)
        {
            if (exception == null
                || exception.StackTrace == null)
            {
                return string.Empty;
            }

            // Split at new line (new lines belong to split string)
            var split = exception.StackTrace.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            var stackTrace = new StackTrace(exception);

            // Include (non-formatted) offset as +hex
            var i = 0;
            foreach (var frame in stackTrace.GetFrames())
            {
                if (i >= split.Length)
                {
                    break;
                }

                split[i] += " +" + frame.GetNativeOffset().ToString("X");
                i++;
            }

            return string.Join(
                Environment.NewLine, split);
        }


        /// <summary>
        ///     Builds a text form of an exception for the user. Technical details can be retrieved by other methods. This is
        ///     about defensive programming.
        /// </summary>
        public static string ToUserText(this Exception exception)
        {
            var messages = new StringBuilder();

            // Strip "ArgumentedException" from output
            var name = exception.GetType().Name.RemoveEnd("ArgumentedException").RemoveEnd("Exception");

            if (name.IsVisible())
            {
                messages.Append(name + ": ");
            }

            if (exception.Message.IsVisible())
            {
                messages.Append(exception.Message.Trim());
            }
            else
            {
                messages.Append(exception.GetType()); // Nothing to display, so display exception type
            }

            // Win32 exceptions have numbers
            if (exception is Win32Exception)
            {
                var wze = (Win32Exception)exception;
                if (wze.NativeErrorCode != 0)
                {
                    messages.Append(" (Win32 error " + wze.NativeErrorCode + ")");
                }
            }


            // Go into recursion with inner exception (an AggregateException's is the first of its InnerExceptions below)
            if (exception.InnerException != null && !(exception is AggregateException))
            {
                messages.AppendLine();
                var innerMessage = exception.InnerException.ToUserText();
                messages.Append(innerMessage);
            }

            // Go into recursion with those inner exceptions of an AggregateException
            if (exception is AggregateException)
            {
                messages.AppendLine();

                foreach (var innerException in ((AggregateException)exception).InnerExceptions)
                {
                    messages.AppendLine("----------");
                    var innerMessage = innerException.ToUserText();
                    messages.AppendLine(innerMessage);
                    messages.AppendLine("----------");
                }
            }

            return messages.ToString();
        }
    }
}
