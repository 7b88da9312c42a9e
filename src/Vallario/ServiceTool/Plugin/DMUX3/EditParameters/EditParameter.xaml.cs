/*
 * Code-behind of a dialog that edits one DMUX3 parameter value. GetMaxValue and GetMinValue return
 * display text for a type and, as a side effect, write the static limit fields. ValidateValue
 * checks text against those fields and the static CurrentParameterType, so the limits must be set
 * for the current type before validating. Because the fields are static, every instance of the
 * dialog shares them. ValidationFail and the success end of ValidateValue switch the Apply button,
 * the border and the error text. OnOK_Click may ask for confirmation, pads short VINs, sets
 * ParamChanged and closes; Value then returns what _newValue holds.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Vallario.ServiceTool.Plugin.DMUX3.Download;
using TextBox = System.Windows.Controls.TextBox;
using NewValue = Vallario.ServiceTool.Plugin.CBCU.EditParameters.NewValue;

namespace Vallario.ServiceTool.Plugin.DMUX3.EditParameters
{
  /// <summary>
  /// Interaction logic for EditParameter.xaml
  /// </summary>
  public partial class EditParameter
  {
    /// <summary>
    /// Read by ValidateValue to pick a rule and by OnOK_Click for VIN padding.
    /// </summary>
    internal static ParameterTypeEnum CurrentParameterType;

    #region int vars

    /// <summary>
    /// Inclusive bounds for the integer path of ValidateValue, written by GetMaxValue and
    /// GetMinValue.
    /// </summary>
    internal static long LongMaximum;
    internal static long LongMinimum;

    #endregion int vars

    #region double vars

    /// <summary>
    /// Inclusive bounds for REAL values, written only in the REAL cases.
    /// </summary>
    internal static double DoubleMaximum;
    internal static double DoubleMinimum;

    #endregion double vars

    #region object vars

    private CultureInfo _culture;

    /// <summary>
    /// OnOK_Click writes it only for short VINs; Value casts whatever it holds to string.
    /// </summary>
    private NewValue _newValue;

    #endregion object vars

    internal static object DefaultValueCache;

    /// <summary>
    /// Becomes true only in OnOK_Click, so a caller can tell an applied edit from a closed dialog.
    /// </summary>
    private bool _paramChanged;

    public bool ParamChanged
    {
      get { return _paramChanged; }
      private set { _paramChanged = value; }
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);
      // Runs on every activation: leading spaces are stripped, then the box is focused and fully
      // selected so typing replaces the whole value.
      ValueTextBox.Text = ValueTextBox.Text.TrimStart(' ');
      ValueTextBox.Focus();
      ValueTextBox.SelectAll();
    }

    /// <summary>
    /// Returns the upper bound as text and stores it in LongMaximum, or in DoubleMaximum for REAL.
    /// </summary>
    private string GetMaxValue(ParameterTypeEnum parameterType)
    {
      string retValue;
      switch (parameterType)
      {
        case ParameterTypeEnum.BOOL:
          LongMaximum = 1;
          retValue = LongMaximum.ToString();
          break;

        case ParameterTypeEnum.BYTE:
        case ParameterTypeEnum.USINT:
          LongMaximum = 0xFF;
          retValue = LongMaximum.ToString();
          break;

        case ParameterTypeEnum.SINT:
          LongMaximum = 127;
          retValue = LongMaximum.ToString();
          break;

        case ParameterTypeEnum.INT:
          // Integer division: 65535 / 2 = 32767, the largest 16-bit signed value.
          LongMaximum = 0xFFFF / 2;
          retValue = LongMaximum.ToString();
          break;

        case ParameterTypeEnum.UINT:
        case ParameterTypeEnum.WORD:
          LongMaximum = 0xFFFF;
          retValue = LongMaximum.ToString();
          break;

        case ParameterTypeEnum.DINT:
          LongMaximum = 0x7FFFFFFF;
          retValue = LongMaximum.ToString();
          break;

        case ParameterTypeEnum.UDINT:
        case ParameterTypeEnum.DWORD:
          // 4294967295 fits in a long, so the unsigned 32-bit range is checked without overflow.
          LongMaximum = 0xFFFFFFFF;
          retValue = LongMaximum.ToString();
          break;

        case ParameterTypeEnum.REAL:
          // Formatted with the culture and parsed back, so DoubleMaximum equals the value of the
          // text shown.
          float localRealValue = float.MaxValue;
          retValue = localRealValue.ToString(StringDecoder.DecodeBase64Unicode("UgA="), _culture);
          DoubleMaximum = double.Parse(retValue, _culture);
          break;

        case ParameterTypeEnum.TIME:
          LongMaximum = Int64.MaxValue;
          // This is _culture's own NumberFormat object, so zero decimal digits and an empty group
          // separator also apply to later formatting with _culture.
          NumberFormatInfo numberFormat = _culture.NumberFormat;
          numberFormat.NumberDecimalDigits = 0;
          numberFormat.NumberGroupSeparator = "";
          retValue = LongMaximum.ToString(StringDecoder.DecodeBase64Unicode("bgA="), numberFormat);
          break;

        case ParameterTypeEnum.DATE:
          LongMinimum = 0;
          DateTime localDateValue = DateTime.MaxValue;
          retValue = localDateValue.ToString(StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA="));
          break;

        // Text types have no numeric bound; a fixed placeholder text is returned.
        case ParameterTypeEnum.STRING:
        case ParameterTypeEnum.VIN:
          LongMinimum = 0;
          retValue = StringDecoder.DecodeBase64Unicode("LQA=");
          break;

        // Any other type gets a fixed message text, and no limit field is changed.
        default:
          retValue = StringDecoder.DecodeBase64Unicode("VQBuAGUAeABwAGUAYwB0AGUAZAAgAFQAeQBwAGUA");
          break;
      }
      return retValue;
    }

    /// <summary>
    /// Mirrors GetMaxValue for lower bounds and writes LongMinimum, or DoubleMinimum for REAL.
    /// </summary>
    private string GetMinValue(ParameterTypeEnum parameterType)
    {
      string retValue;
      switch (parameterType)
      {
        case ParameterTypeEnum.BOOL:
          LongMinimum = 0;
          retValue = LongMinimum.ToString();
          break;

        case ParameterTypeEnum.BYTE:
        case ParameterTypeEnum.USINT:
          LongMinimum = 0;
          retValue = LongMinimum.ToString();
          break;

        case ParameterTypeEnum.SINT:
          LongMinimum = -128;
          retValue = LongMinimum.ToString();
          break;

        // Together with the maximum this gives INT the range -32768 to 32767.
        case ParameterTypeEnum.INT:
          LongMinimum = -32768;
          retValue = LongMinimum.ToString();
          break;

        case ParameterTypeEnum.UINT:
        case ParameterTypeEnum.WORD:
          LongMinimum = 0;
          retValue = LongMinimum.ToString();
          break;

        case ParameterTypeEnum.DINT:
          // DINT thus spans -2147483648 to 2147483647.
          LongMinimum = -2147483648;
          retValue = LongMinimum.ToString();
          break;

        case ParameterTypeEnum.UDINT:
        case ParameterTypeEnum.DWORD:
          LongMinimum = 0;
          retValue = LongMinimum.ToString();
          break;

        case ParameterTypeEnum.REAL:
          // float.MinValue is the most negative float, so REAL accepts negative values down to it.
          float localRealValue = float.MinValue;
          retValue = localRealValue.ToString(StringDecoder.DecodeBase64Unicode("UgA="), _culture);
          DoubleMinimum = double.Parse(retValue, _culture);
          break;

        case ParameterTypeEnum.TIME:
          LongMinimum = Int64.MinValue;
          NumberFormatInfo numberFormat = _culture.NumberFormat;
          numberFormat.NumberDecimalDigits = 0;
          numberFormat.NumberGroupSeparator = "";
          retValue = LongMinimum.ToString(StringDecoder.DecodeBase64Unicode("bgA="), numberFormat);
          break;

        case ParameterTypeEnum.DATE:
          LongMinimum = 0;
          DateTime localDateValue = DateTime.MinValue;
          retValue = localDateValue.ToString(StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA="));
          break;

        case ParameterTypeEnum.STRING:
        case ParameterTypeEnum.VIN:
          LongMinimum = 0;
          retValue = StringDecoder.DecodeBase64Unicode("LQA=");
          break;

        default:
          retValue = StringDecoder.DecodeBase64Unicode("VQBuAGUAeABwAGUAYwB0AGUAZAAgAFQAeQBwAGUA");
          break;
      }
      return retValue;
    }

    private void OnOK_Click(object sender, RoutedEventArgs e)
    {
      // When the shown name equals this localized text, a Yes/No prompt appears; No leaves the
      // dialog open and ParamChanged false.
      if (NameTextBlock.Text == Localizer.Find(StringDecoder.DecodeBase64Unicode("TwBkAG8AbQBlAHQAZQByAFYAYQBsAHUAZQA=")))
      {
        MessageBoxResult result = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("TwBEAE8AUwB1AHIAZQA=")),
                                                  Localizer.Find(StringDecoder.DecodeBase64Unicode("TwBEAE8ATQBlAHQAZQByAA==")), MessageBoxButton.YesNo,
                                                  MessageBoxImage.Exclamation);
        if (result == MessageBoxResult.No)
        {
          return;
        }
      }
      // A VIN shorter than 17 characters is left-padded with spaces to 17, so a 15-character VIN
      // gets 2 spaces; ValidateValue already rejects longer ones.
      if (CurrentParameterType == ParameterTypeEnum.VIN && ValueTextBox.Text.Length < 17)
      {
        _newValue.Value = ValueTextBox.Text.PadLeft(17, ' ');
      }
      ParamChanged = true;
      Close();
    }

    public string Value => (string)_newValue.Value;

    /// <summary>
    /// Disables Apply, draws a 2-pixel red border, shows the error text and returns an invalid
    /// result with no message.
    /// </summary>
    private ValidationResult ValidationFail()
    {
      ApplyButton.IsEnabled = false;
      ValueTextBox.BorderBrush = new SolidColorBrush(Colors.Red);
      ValueTextBox.BorderThickness = new Thickness(2);
      ErrorTextBlock.Visibility = Visibility.Visible;
      return new ValidationResult(false, null);
    }

    /// <summary>
    /// Every failure goes through ValidationFail, and success re-enables Apply and resets the
    /// border colour; the 2-pixel thickness from an earlier failure remains.
    /// </summary>
    internal ValidationResult ValidateValue(string value)
    {
      switch (CurrentParameterType)
      {
        case ParameterTypeEnum.VIN:
          // A VIN must match this pattern and be no longer than 17 characters.
          Match vinMatch = Regex.Match(value, StringDecoder.DecodeBase64Unicode("XgBcAHMAKgBbAEEALQBaADAALQA5AF0AKgAkAA=="));
          if (!vinMatch.Success)
          {
            return ValidationFail();
          }
          if (value.Length > 17)
          {
            return ValidationFail();
          }
          break;

        // NOTYPE throws instead of marking the input invalid.
        case ParameterTypeEnum.NOTYPE:
          throw new ApplicationException(StringDecoder.DecodeBase64Unicode("UAByAG8AZwByAGEAbQBtAGkAbgBnACAARQByAHIAbwByAC4AIABOAE8AVABZAFAARQAgAGMAYQBuAG4AbwB0ACAAYgBlACAAdgBhAGwAaQBkAGEAdABlAGQA"));

        case ParameterTypeEnum.BOOL:
          int localBoolValue;
          // Text that cannot be converted is caught and fails; only 0 or 1 pass, so "2" fails.
          try
          {
            localBoolValue = Convert.ToInt32(value);
          }
          catch (Exception)
          {
            return ValidationFail();
          }
          if (localBoolValue != 0 && localBoolValue != 1)
          {
            return ValidationFail();
          }
          break;

        case ParameterTypeEnum.BYTE:
        case ParameterTypeEnum.SINT:
        case ParameterTypeEnum.USINT:
        case ParameterTypeEnum.INT:
        case ParameterTypeEnum.UINT:
        case ParameterTypeEnum.DINT:
        case ParameterTypeEnum.UDINT:
        case ParameterTypeEnum.WORD:
        case ParameterTypeEnum.DWORD:
        case ParameterTypeEnum.TIME:
        // The default label shares this path, so any type without its own case is checked against
        // the long bounds. With SINT, "200" fails as above 127, and text beyond the long range
        // throws, which is caught.
        default:
          try
          {
            long localParameterValue = Convert.ToInt64(value);
            if (localParameterValue < LongMinimum)
            {
              return ValidationFail();
            }
            if (localParameterValue > LongMaximum)
            {
              return ValidationFail();
            }
          }
          catch (Exception)
          {
            return ValidationFail();
          }
          break;

        // Text matching the rejection pattern fails before any parsing.
        case ParameterTypeEnum.REAL:
          try
          {
            Match invalidMatch = Regex.Match(value, StringDecoder.DecodeBase64Unicode(""));
            if (invalidMatch.Success)
            {
              return ValidationFail();
            }
            // Parsed with _culture, so the decimal separator follows that culture; the value must
            // then lie within DoubleMinimum and DoubleMaximum.
            double localRealValue = Convert.ToDouble(value, _culture);
            if (localRealValue < DoubleMinimum)
            {
              return ValidationFail();
            }
            if (localRealValue > DoubleMaximum)
            {
              return ValidationFail();
            }
          }
          catch (Exception)
          {
            return ValidationFail();
          }
          break;

        case ParameterTypeEnum.DATE:
          // An exact parse with the invariant culture; only success counts, and the parsed date is
          // not used.
          bool success = DateTime.TryParseExact(value, StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA="), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime dt);
          if (!success)
          {
            return ValidationFail();
          }
          break;

        // Any text is accepted for STRING.
        case ParameterTypeEnum.STRING:
          break;
      }
      ApplyButton.IsEnabled = true;
      ValueTextBox.BorderBrush = new SolidColorBrush(Colors.CornflowerBlue);
      ErrorTextBlock.Visibility = Visibility.Hidden;
      return new ValidationResult(true, null);
    }

    /// <summary>
    /// Returns localized hint text for the type; STRING keeps the initial placeholder, while NOTYPE
    /// and unknown types throw.
    /// </summary>
    private string GetToolTipMetaData(ParameterTypeEnum parameterType)
    {
      string retValue = StringDecoder.DecodeBase64Unicode("LQA=");
      switch (parameterType)
      {
        case ParameterTypeEnum.NOTYPE:
          throw new ApplicationException(StringDecoder.DecodeBase64Unicode("VAB5AHAAZQAgAG4AbwB0ACAAawBuAG8AdwBuAA=="));

        case ParameterTypeEnum.BOOL:
        case ParameterTypeEnum.BYTE:
        case ParameterTypeEnum.SINT:
        case ParameterTypeEnum.USINT:
        case ParameterTypeEnum.INT:
        case ParameterTypeEnum.UINT:
        case ParameterTypeEnum.DINT:
        case ParameterTypeEnum.UDINT:
        case ParameterTypeEnum.WORD:
        case ParameterTypeEnum.DWORD:
        case ParameterTypeEnum.REAL:
          retValue = Localizer.Find(StringDecoder.DecodeBase64Unicode(""));
          break;

        case ParameterTypeEnum.TIME:
          retValue = Localizer.Find(StringDecoder.DecodeBase64Unicode("VABpAG0AZQBUAGUAeAB0AA=="));
          break;

        case ParameterTypeEnum.DATE:
          retValue = Localizer.Find(StringDecoder.DecodeBase64Unicode("RABhAHQAZQBUAGUAeAB0AA=="));
          break;

        case ParameterTypeEnum.STRING:
          break;

        case ParameterTypeEnum.VIN:
          retValue = Localizer.Find(StringDecoder.DecodeBase64Unicode(""));
          break;

        default:
          throw new ApplicationException(StringDecoder.DecodeBase64Unicode("VAB5AHAAZQAgAG4AbwB0ACAAawBuAG8AdwBuAA=="));
      }
      return retValue;
    }

    /// <summary>
    /// Only loads the XAML; the type and limit fields are set elsewhere.
    /// </summary>
    public EditParameter()
    {
      InitializeComponent();
    }
  }
}
