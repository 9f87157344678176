/*
 * Exception raised when an argument's value or type does not match what the caller expected. Each
 * descriptive constructor builds a translated message through Translator.T and then records its
 * raw inputs under fixed keys such as "argumentName", "value", "gotType" and "expectedType"
 * through Exceptions.AddData, so a handler can read the values without parsing the text. The
 * message-only constructors pass straight to ArgumentedException and store no data. The
 * serialization constructor restores state through the base class.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;

namespace GalvoNex.DotNetExtensions
{
  /// <summary>
  /// Represents the exception which is raised if a data type is not the expected data type.
  /// </summary>
  [Serializable()]
  public class InvalidDataTypeException : ArgumentedException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidDataTypeException"/> class 
    /// to the specified argument, the got data type, and the expected data type.
    /// </summary>
    /// <param name="argumentName">Name of the argument.</param>
    public InvalidDataTypeException(string argumentName, Type gotType, Type expectedType, params Argument[] arguments)
      : base(Translator.T("The data type '{0}' of argument '{1}' is invalid. Expected was '{2}'.", gotType.Name, argumentName, expectedType.Name), arguments)
    {
      // The raw argument name and both types are stored alongside the text, so a handler can
      // compare the types directly. For example, argumentName "count", gotType string and
      // expectedType int fill the template as "The data type 'String' of argument 'count' is
      // invalid. Expected was 'Int32'."
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "gotType", gotType);
      Exceptions.AddData(this, "expectedType", expectedType);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidDataTypeException"/> class 
    /// to the specified argument, the got value, and the expected data type.
    /// </summary>
    public InvalidDataTypeException(string argumentName, object value, Type expectedType, params Argument[] arguments)
      : base(Translator.T("The value {0} of argument '{1}' is not of the expected data type '{2}'. It is '{3}'.", value.ToSymbolString(), argumentName, expectedType.Name, value != null ? value.GetType().Name : "null"), arguments)
    {
      // The message shows the value through ToSymbolString, so null appears as "null". Its last
      // placeholder names the actual runtime type, or "null" when there is no value. The value
      // itself is kept in the data, not just its type.
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "value", value);
      Exceptions.AddData(this, "expectedType", expectedType);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidDataTypeException"/> class 
    /// to the specified value, expected data type, and inner exception.
    /// </summary>
    public InvalidDataTypeException(string argumentName, object value, Type expectedType, Exception ex, params Argument[] arguments)
      : base(Translator.T("The value {0} of '{1}' is not of the expected data type '{2}'. It is '{3}'.", value.ToSymbolString(), argumentName, expectedType.Name, value != null ? value.GetType().Name : "null"), ex, arguments)
    {
      // Stores the same data as the overload above, and passes the inner exception to the base so
      // the original cause stays in the chain.
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "value", value);
      Exceptions.AddData(this, "expectedType", expectedType);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidDataTypeException"/> class 
    /// to the specified argument and value.
    /// </summary>
    /// <param name="argumentName">Name of the argument.</param>
    public InvalidDataTypeException(string argumentName, object value, params Argument[] arguments)
      : base(Translator.T("The data type '{0}' of argument '{1}' is invalid", value != null ? value.GetType().Name : "null", argumentName), arguments)
    {
      // Only the argument name and the value are stored here, so the "expectedType" key is absent
      // and a handler must check for it before reading it.
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "value", value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidDataTypeException"/> class 
    /// to the specified argument and value.
    /// </summary>
    /// <param name="argumentName">Name of the argument.</param>
    public InvalidDataTypeException(string argumentName, object value, string message, params Argument[] arguments)
      : base(Translator.T("The data type '{0}' of argument '{1}' is invalid. {2}", value != null ? value.GetType().Name : "null", argumentName, message), arguments)
    {
      // The caller's message is appended after the fixed text and is not stored separately in the
      // data.
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "value", value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidDataTypeException"/> class 
    /// to the specified exception message.
    /// </summary>
    public InvalidDataTypeException(string message, params Argument[] arguments)
      : base(message, arguments)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidDataTypeException"/> class 
    /// to the specified exception message and inner exception.
    /// </summary>
    public InvalidDataTypeException(string message, Exception inner, params Argument[] arguments)
      : base(message, inner, arguments)
    {
    }

    /// <summary>
    /// When overridden in a derived class, sets the SerializationInfo with information about the exception.
    /// </summary>
    protected InvalidDataTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
