/*
 * A modal WPF dialog that edits one parameter's new value as text and validates it on every
 * change. The constructor fills the labels and builds a hint from the type's format text and its
 * minimum and maximum. Building that hint also stores the numeric bounds that validation checks.
 * OK stores the text, padding a short VIN, and sets ParamChanged. The type and the bounds are
 * static, so every instance shares them and each new dialog overwrites them.
 */
using Vallario.ServiceTool.Plugin.CBCU.Download;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Vallario.ServiceTool.Plugin.CBCU.EditParameters
{
  public partial class EditParameter : Window
  {
    /// <summary>
    /// Static: the type of the dialog constructed last, which ValidateValue and the OK button read.
    /// </summary>
    internal static ParameterTypeEnum m_ParameterType;
    /// <summary>
    /// Bounds for the integer types and TIME, checked in the default branch of ValidateValue and
    /// set by CreateMinValue and CreateMaxValue; REAL leaves them unchanged.
    /// </summary>
    internal static long RangeMin;
    internal static long RangeMax;
    /// <summary>
    /// Bounds for REAL only.
    /// </summary>
    internal static double MinLimit;
    internal static double MaxLimit;
    /// <summary>
    /// A writable clone of the invariant culture. The TIME hint can change its NumberFormat without
    /// touching the shared invariant culture, and REAL input is parsed with it.
    /// </summary>
    private IFormatProvider m_NumberFormatProvider;
    private NewValue m_AttributedValue;
    internal static object SharedState;

    /// <summary>
    /// Set only by the OK button; Value follows every edit, valid or not, so callers have to check
    /// this first.
    /// </summary>
    public bool ParamChanged { get; private set; }

    static EditParameter()
    {
    }

    /// <summary>
    /// Edits the new value of the parameter (or ECU information): it shows the parameter, its
    /// format and limits, and checks each input; Value holds the input once ParamChanged.
    /// </summary>
    public EditParameter(Parameter parameter, Window owner)
    {
      this.InitializeComponent();
      this.Owner = owner;
      m_ParameterType = parameter.ParameterType;
      this.m_NumberFormatProvider = (CultureInfo) CultureInfo.InvariantCulture.Clone();
      // Starts from the parameter's current new value, so Value returns that value unchanged if
      // the text never changes.
      this.m_AttributedValue = new NewValue() { Value = parameter.NewValue };
      this.TitleLabel.Text = parameter.Name;
      this.ValueLabel.Text = parameter.Name;
      this.DescriptionLabel.Text = parameter.Identifier;
      // C# evaluates left to right. GetFormatText runs first and throws for NOTYPE or an unknown
      // type. CreateMinValue and CreateMaxValue then set the bounds, which must happen before the
      // ValidateValue call below.
      this.HintLabel.Text = this.GetFormatText(m_ParameterType) + " (" + this.CreateMinValue(m_ParameterType) + " .. " + this.CreateMaxValue(m_ParameterType) + ")";
      // Set before the handler is attached, so this assignment runs no validation; the explicit
      // call below does.
      this.ParamFormat.Text = parameter.NewValue;
      this.ParamFormat.TextChanged += (sender, e) =>
      {
        this.m_AttributedValue.Value = this.ParamFormat.Text;
        this.ValidateValue(this.ParamFormat.Text);
      };
      this.ValidateValue(this.ParamFormat.Text);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);
      // Trimming leading spaces, such as the padding OK adds to a short VIN, changes the text and
      // so fires TextChanged and revalidates; the selection lets the user type over the value at
      // once.
      ParamFormat.Text = ParamFormat.Text.TrimStart(' ');
      ParamFormat.Focus();
      ParamFormat.SelectAll();
    }

    /// <summary>
    /// Returns the upper bound shown in the hint and stores the bound ValidateValue uses: RangeMax
    /// for integer types and TIME, MaxLimit for REAL. For example, BOOL gives 1 and UINT or WORD
    /// give 65535.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string CreateMaxValue(ParameterTypeEnum type)
    {
      string text = null;
      switch (type)
      {
        case ParameterTypeEnum.BOOL:
          RangeMax = 1L;
          text = RangeMax.ToString();
          break;
        case ParameterTypeEnum.BYTE:
        case ParameterTypeEnum.USINT:
          RangeMax = byte.MaxValue;
          text = RangeMax.ToString();
          break;
        case ParameterTypeEnum.SINT:
          RangeMax = sbyte.MaxValue;
          text = RangeMax.ToString();
          break;
        case ParameterTypeEnum.INT:
          RangeMax = short.MaxValue;
          text = RangeMax.ToString();
          break;
        case ParameterTypeEnum.UINT:
        case ParameterTypeEnum.WORD:
          RangeMax = ushort.MaxValue;
          text = RangeMax.ToString();
          break;
        case ParameterTypeEnum.DINT:
          RangeMax = int.MaxValue;
          text = RangeMax.ToString();
          break;
        case ParameterTypeEnum.UDINT:
        case ParameterTypeEnum.DWORD:
          RangeMax = uint.MaxValue;
          text = RangeMax.ToString();
          break;
        case ParameterTypeEnum.REAL:
          // The float maximum is formatted and parsed back with the same provider, so MaxLimit
          // equals the number the hint shows.
          text = float.MaxValue.ToString(StringDecoder.DecodeBase64Unicode("UgA="), this.m_NumberFormatProvider);
          MaxLimit = double.Parse(text, this.m_NumberFormatProvider);
          break;
        case ParameterTypeEnum.TIME:
          RangeMax = long.MaxValue;
          // Changes the clone's NumberFormat in place; the settings stay for the dialog's lifetime
          // and are used by the format call below.
          NumberFormatInfo numberFormat = ((CultureInfo) this.m_NumberFormatProvider).NumberFormat;
          numberFormat.NumberDecimalDigits = 0;
          numberFormat.NumberGroupSeparator = "";
          text = RangeMax.ToString(StringDecoder.DecodeBase64Unicode("bgA="), numberFormat);
          break;
        case ParameterTypeEnum.DATE:
          RangeMin = 0L;
          text = DateTime.MaxValue.ToString(StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA="));
          break;
        case ParameterTypeEnum.STRING:
        case ParameterTypeEnum.VIN:
          RangeMin = 0L;
          text = StringDecoder.DecodeBase64Unicode("LQA=");
          break;
        // Unlisted types get a fixed text and no bound; from the constructor, GetFormatText has
        // already thrown for NOTYPE and unknown types.
        default:
          text = StringDecoder.DecodeBase64Unicode("VQBuAGUAeABwAGUAYwB0AGUAZAAgAFQAeQBwAGUA");
          break;
      }
      return text;
    }

    /// <summary>
    /// Returns the lower bound for the hint and sets RangeMin, or MinLimit for REAL. For example,
    /// INT gives -32768, SINT gives -128, and the unsigned types give 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string CreateMinValue(ParameterTypeEnum type)
    {
      string text = null;
      switch (type)
      {
        case ParameterTypeEnum.BOOL:
        case ParameterTypeEnum.BYTE:
        case ParameterTypeEnum.USINT:
        case ParameterTypeEnum.UDINT:
        case ParameterTypeEnum.WORD:
        case ParameterTypeEnum.DWORD:
          RangeMin = 0L;
          text = RangeMin.ToString();
          break;
        case ParameterTypeEnum.SINT:
          RangeMin = sbyte.MinValue;
          text = RangeMin.ToString();
          break;
        case ParameterTypeEnum.INT:
          RangeMin = short.MinValue;
          text = RangeMin.ToString();
          break;
        case ParameterTypeEnum.UINT:
          RangeMin = 0L;
          text = RangeMin.ToString();
          break;
        case ParameterTypeEnum.DINT:
          RangeMin = int.MinValue;
          text = RangeMin.ToString();
          break;
        case ParameterTypeEnum.REAL:
          text = float.MinValue.ToString(StringDecoder.DecodeBase64Unicode("UgA="), this.m_NumberFormatProvider);
          MinLimit = double.Parse(text, this.m_NumberFormatProvider);
          break;
        case ParameterTypeEnum.TIME:
          RangeMin = long.MinValue;
          NumberFormatInfo numberFormat = ((CultureInfo) this.m_NumberFormatProvider).NumberFormat;
          numberFormat.NumberDecimalDigits = 0;
          numberFormat.NumberGroupSeparator = "";
          text = RangeMin.ToString(StringDecoder.DecodeBase64Unicode("bgA="), numberFormat);
          break;
        case ParameterTypeEnum.DATE:
          RangeMin = 0L;
          text = DateTime.MinValue.ToString(StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA="));
          break;
        case ParameterTypeEnum.STRING:
        case ParameterTypeEnum.VIN:
          RangeMin = 0L;
          text = StringDecoder.DecodeBase64Unicode("LQA=");
          break;
        default:
          text = StringDecoder.DecodeBase64Unicode("VQBuAGUAeABwAGUAYwB0AGUAZAAgAFQAeQBwAGUA");
          break;
      }
      return text;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ButtonOK_Click(object sender, RoutedEventArgs e)
    {
      // When the label, which holds the parameter name, equals the localized text of one key, a
      // Yes/No warning comes first; No keeps the dialog open with nothing stored.
      if (this.ValueLabel.Text == Localizer.Find(StringDecoder.DecodeBase64Unicode("TwBkAG8AbQBlAHQAZQByAFYAYQBsAHUAZQA=")))
      {
        MessageBoxResult result = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("TwBEAE8AUwB1AHIAZQA=")), Localizer.Find(StringDecoder.DecodeBase64Unicode("TwBEAE8ATQBlAHQAZQByAA==")), MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
        if (result == MessageBoxResult.No)
          return;
      }
      // A VIN shorter than 17 characters is stored left-padded with spaces, so 15 characters
      // become 2 spaces plus the text; the box itself keeps the unpadded text.
      if (m_ParameterType == ParameterTypeEnum.VIN && this.ParamFormat.Text.Length < 17)
        this.m_AttributedValue.Value = this.ParamFormat.Text.PadLeft(17, ' ');
      this.ParamChanged = true;
      this.Close();
    }

    public string Value
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return (string) this.m_AttributedValue.Value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private ValidationResult ValidFail()
    {
      this.OkButton.IsEnabled = false;
      this.ParamFormat.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
      this.ParamFormat.BorderThickness = new Thickness(2.0);
      this.WarningLabel.Visibility = Visibility.Visible;
      return new ValidationResult(false, null);
    }

    /// <summary>
    /// Checks the text against the shared type and bounds, shows the result on the box, and enables
    /// OK only when the text is valid. Parse failures are caught and count as invalid; NOTYPE
    /// throws instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ValidationResult ValidateValue(string value)
    {
      switch (m_ParameterType)
      {
        case ParameterTypeEnum.NOTYPE:
          throw new ApplicationException(StringDecoder.DecodeBase64Unicode("UAByAG8AZwByAGEAbQBtAGkAbgBnACAARQByAHIAbwByAC4AIABOAE8AVABZAFAARQAgAGMAYQBuAG4AbwB0ACAAYgBlACAAdgBhAGwAaQBkAGEAdABlAGQA"));
        case ParameterTypeEnum.BOOL:
          int boolValue;
          try
          {
            // Convert.ToInt32 uses the current culture; only 0 and 1 pass, so "2" fails.
            boolValue = Convert.ToInt32(value);
          }
          catch (Exception)
          {
            return this.ValidFail();
          }
          if (boolValue != 0 && boolValue != 1)
            return this.ValidFail();
          break;
        case ParameterTypeEnum.REAL:
          double realValue;
          try
          {
            // Parsed with the invariant clone, so the decimal separator is a point; values outside
            // MinLimit..MaxLimit fail.
            realValue = Convert.ToDouble(value, this.m_NumberFormatProvider);
          }
          catch (Exception)
          {
            return this.ValidFail();
          }
          if (MinLimit > realValue || realValue > MaxLimit)
            return this.ValidFail();
          break;
        case ParameterTypeEnum.DATE:
          DateTime date;
          if (!DateTime.TryParseExact(value, StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA="), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date))
            return this.ValidFail();
          break;
        case ParameterTypeEnum.STRING:
          break;
        case ParameterTypeEnum.VIN:
          // The text must match the pattern and have at most 17 characters; shorter values are
          // padded on OK.
          Match match = Regex.Match(value, StringDecoder.DecodeBase64Unicode("XgBcAHMAKgBbAEEALQBaADAALQA5AF0AKgAkAA=="));
          if (!match.Success || value.Length > 17)
            return this.ValidFail();
          break;
        default:
          long longValue;
          try
          {
            // All integer types and TIME end here. Text that is not a number or overflows a long
            // fails; otherwise the value must lie within RangeMin..RangeMax. For example, "40000"
            // for INT fails because RangeMax is 32767.
            longValue = Convert.ToInt64(value);
          }
          catch (Exception)
          {
            return this.ValidFail();
          }
          if (RangeMin > longValue || longValue > RangeMax)
            return this.ValidFail();
          break;
      }
      this.OkButton.IsEnabled = true;
      this.ParamFormat.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.CornflowerBlue);
      this.WarningLabel.Visibility = Visibility.Hidden;
      return new ValidationResult(true, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetFormatText(ParameterTypeEnum type)
    {
      string text = StringDecoder.DecodeBase64Unicode("LQA=");
      switch (type)
      {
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
          text = Localizer.Find(StringDecoder.DecodeBase64Unicode(""));
          break;
        case ParameterTypeEnum.TIME:
          text = Localizer.Find(StringDecoder.DecodeBase64Unicode("VABpAG0AZQBUAGUAeAB0AA=="));
          break;
        case ParameterTypeEnum.DATE:
          text = Localizer.Find(StringDecoder.DecodeBase64Unicode("RABhAHQAZQBUAGUAeAB0AA=="));
          break;
        case ParameterTypeEnum.STRING:
          break;
        case ParameterTypeEnum.VIN:
          text = Localizer.Find(StringDecoder.DecodeBase64Unicode(""));
          break;
        // NOTYPE and any unlisted type throw, which stops the constructor before any validation
        // runs.
        case ParameterTypeEnum.NOTYPE:
        default:
          throw new ApplicationException(StringDecoder.DecodeBase64Unicode("VAB5AHAAZQAgAG4AbwB0ACAAawBuAG8AdwBuAA=="));
      }
      return text;
    }
  }
}
