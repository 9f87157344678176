/*
 * Exception raised when an enumeration value is not an allowed member or differs from the one
 * expected. Every descriptive constructor formats a translated message from the enum's runtime
 * type name and its value, then stores the argument name and the values in the exception's data
 * through Exceptions.AddData. The plain message constructors and the serialization constructor
 * only forward to ArgumentedException.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;
using System.Security.Policy;

namespace GalvoNex.DotNetExtensions
{
  /// <summary>
  /// Represents an exception which is raised if the value of a variable is not 
  /// a member of the specified enumeration.
  /// </summary>
  [Serializable()]
  public class InvalidEnumValueException : ArgumentedException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class 
    /// to the specified enumeration type and value.
    /// </summary>
    public InvalidEnumValueException(Enum enumValue, params Argument[] arguments)
      : base(Translator.T("The value '{0}' of '{1}' is invalid or not a member of the enumeration '{2}'", enumValue, Strings.FirstCharToLower(enumValue.GetType().Name), enumValue.GetType().Name), arguments)
    {
      // With no argument name given, one is derived from the enum's type name through
      // Strings.FirstCharToLower. The same derived name goes into both the message and the
      // "argumentName" data entry.
      Exceptions.AddData(this, "argumentName", Strings.FirstCharToLower(enumValue.GetType().Name));
      Exceptions.AddData(this, "enumValue", enumValue);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class 
    /// to the specified argument, the enumeration type, and value.
    /// </summary>
    public InvalidEnumValueException(string argumentName, Enum enumValue, params Argument[] arguments)
      : base(Translator.T("The value '{0}' of '{1}' is invalid or not a member of the enumeration '{2}'", enumValue, argumentName, enumValue.GetType().Name), arguments)
    {
      // The enum type name is taken from the value itself, so the message always names the runtime
      // enum type rather than a declared one.
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "enumValue", enumValue);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class 
    /// to the specified argument, the enumeration type, and the expected value.
    /// </summary>
    public InvalidEnumValueException(string argumentName, Enum enumValue, Enum expectedValue, params Argument[] arguments)
      : base(Translator.T("The enumeration value '{0}.{1}' of '{2}' is invalid. Expected was '{3}.{4}'", enumValue.GetType().Name, enumValue, argumentName, expectedValue.GetType().Name, expectedValue), arguments)
    {
      // Both the actual and the expected values are stored. The message qualifies each with its
      // own type name, for example 'Color.Red' against 'Color.Blue' for argument 'fill', so a
      // mismatch between two different enum types is visible too.
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "enumValue", enumValue);
      Exceptions.AddData(this, "expectedValue", expectedValue);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class 
    /// to the specified argument, the enumeration type, value, and additional text.
    /// </summary>
    public InvalidEnumValueException(string argumentName, Enum enumValue, string addText, params Argument[] arguments)
      : base(Translator.T("The value '{0}' of '{1}' is invalid. {3}", enumValue, argumentName, enumValue.GetType().Name, addText), arguments)
    {
      // The additional text is stored under "addText" and also placed at the end of the message.
      Exceptions.AddData(this, "argumentName", argumentName);
      Exceptions.AddData(this, "enumValue", enumValue);
      Exceptions.AddData(this, "addText", addText);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class 
    /// to the specified exception message.
    /// </summary>
    public InvalidEnumValueException(string message, params Argument[] arguments)
      : base(message, arguments)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class 
    /// to the specified exception message and inner exception.
    /// </summary>
    public InvalidEnumValueException(string message, Exception inner, params Argument[] arguments)
      : base(message, inner, arguments)
    {
    }

    /// <summary>
    /// When overridden in a derived class, sets the SerializationInfo with information about the exception.
    /// </summary>
    protected InvalidEnumValueException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
