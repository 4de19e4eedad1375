/*
 * Wraps a PL/SQL compiler flags object so a property grid can edit it, and so its values can be
 * loaded from and saved to the registry settings through OracleSVCCfg. Each grid-visible property
 * forwards to the wrapped flags. Its caption, category and description come from resource strings
 * through three small attribute subclasses. The enum properties share one converter that supplies
 * drop-down lists, turns an unset or None value into null, and maps some values to display text
 * through static two-way tables. Loading first resets to defaults and then overwrites each value
 * it finds, so the Debug flag must be set beforehand: it selects both the stored set and the
 * optimization default.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Holds one flag of its own plus a single compiler flags object that every other property reads
  /// and writes; the type converter casts context.Instance to this class.
  /// </summary>
  internal class OracleUILPLSQLParameters : ICloneable
  {
    /// <summary>
    /// Lives outside the compiler flags object, so Clone and CopyObjectProperties copy it
    /// separately.
    /// </summary>
    private bool m_bUseCompileSettings;

    /// <summary>
    /// Created in the constructor and replaced only on the new copy made by Clone; its Debug value
    /// decides the optimization default, the allowed optimization levels and which stored set is
    /// read or written.
    /// </summary>
    private PLSQLCompilerFlags m_plsqlCompilerFlags;

    /// <summary>
    /// Hidden from the grid by Browsable(false), but still saved and loaded under the key
    /// UseCompileSettings.
    /// </summary>
    [Browsable(false)]
    public bool UseCompileSettings
    {
      get
      {
        return m_bUseCompileSettings;
      }
      set
      {
        m_bUseCompileSettings = value;
      }
    }

    /// <summary>
    /// Hidden from the grid; the type converter reads Debug through it when building the
    /// optimization level drop-down.
    /// </summary>
    [Browsable(false)]
    public PLSQLCompilerFlags CompilerFlags
    {
      get
      {
        return m_plsqlCompilerFlags;
      }
    }

    /// <summary>
    /// Has neither a DefaultValue nor a ShouldSerialize method; it is saved and loaded verbatim,
    /// and SetDefaultValues makes it an empty string.
    /// </summary>
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPLSQLGeneralProperties)]
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionConditionalFlags)]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlConditionalFlags)]
    public string ConditionalFlags
    {
      get
      {
        return m_plsqlCompilerFlags.ConditionalFlags;
      }
      set
      {
        m_plsqlCompilerFlags.ConditionalFlags = value;
      }
    }

    /// <summary>
    /// Starts read-only, which SetOptimizationLevelReadOnly can change at run time; its default
    /// depends on Debug, so ShouldSerializeOptimizationLevel stands in for a DefaultValue
    /// attribute.
    /// </summary>
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlOptimizationLevel)]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPLSQLGeneralProperties)]
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionOptimizationLevel)]
    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    [ReadOnly(true)]
    public PLSQLOptimizationLevelEnum OptimizationLevel
    {
      get
      {
        return m_plsqlCompilerFlags.OptimizationLevel;
      }
      set
      {
        m_plsqlCompilerFlags.OptimizationLevel = value;
      }
    }
    /// <summary>
    /// Found by name through the ShouldSerialize&lt;Property&gt; convention; true means the value
    /// differs from the Debug-based default. Example: with Debug true the default is One, so Zero
    /// gives true and One gives false; with Debug false or unset, anything but Three gives true.
    /// </summary>
    public bool ShouldSerializeOptimizationLevel()
    {
      return m_plsqlCompilerFlags.Debug.HasValue && m_plsqlCompilerFlags.Debug.Value ?
        this.OptimizationLevel != PLSQLOptimizationLevelEnum.One : this.OptimizationLevel != PLSQLOptimizationLevelEnum.Three;
    }

    /// <summary>
    /// The DefaultValue matches what SetDefaultValues assigns, so Interpreted counts as unchanged;
    /// the value is stored under the key CodeType, not CompileAs.
    /// </summary>
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionCompileAs)]
    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPLSQLGeneralProperties)]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlCompileAs)]
    [DefaultValue(PLSQLCompileAsEnum.Interpreted)]
    public PLSQLCompileAsEnum CompileAs
    {
      get
      {
        return m_plsqlCompilerFlags.CompileAs;
      }
      set
      {
        m_plsqlCompilerFlags.CompileAs = value;
      }
    }

    /// <summary>
    /// Both values are shown with resource text held in the converter's two-way table.
    /// </summary>
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlScopeSettings)]
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionPlscopeSettings)]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPLSQLGeneralProperties)]
    [DefaultValue(PLSQLScopeSettingsEnum.IncludeNoIdentifier)]
    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    public PLSQLScopeSettingsEnum PLScopeSettings
    {
      get
      {
        return m_plsqlCompilerFlags.PLScopeSettings;
      }
      set
      {
        m_plsqlCompilerFlags.PLScopeSettings = value;
      }
    }

    /// <summary>
    /// Byte is the default, and the converter's drop-down offers only Byte and Char.
    /// </summary>
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionLengthSemantics)]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPLSQLGeneralProperties)]
    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlLengthSemantics)]
    [DefaultValue(LengthSemantics.Byte)]
    public LengthSemantics NLSLengthSemantics
    {
      get
      {
        return m_plsqlCompilerFlags.NLSLengthSemantics;
      }
      set
      {
        m_plsqlCompilerFlags.NLSLengthSemantics = value;
      }
    }

    /// <summary>
    /// The four warning categories share one converter list of Disable, None and Enable; None is
    /// the default and is the value ConvertTo turns into null.
    /// </summary>
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionPlsqlWarningsAll)]
    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPlsqlWarnings)]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlWarningsAll)]
    [DefaultValue(PLSQLWarningsEnum.None)]
    public PLSQLWarningsEnum WarningsAll
    {
      get
      {
        return m_plsqlCompilerFlags.WarningsAll;
      }
      set
      {
        m_plsqlCompilerFlags.WarningsAll = value;
      }
    }

    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionPlsqlWarningsInformational)]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPlsqlWarnings)]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlWarningsInformational)]
    [DefaultValue(PLSQLWarningsEnum.None)]
    public PLSQLWarningsEnum WarningsInformational
    {
      get
      {
        return m_plsqlCompilerFlags.WarningsInformational;
      }
      set
      {
        m_plsqlCompilerFlags.WarningsInformational = value;
      }
    }

    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionPlsqlWarningsSevere)]
    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlWarningsSevere)]
    [DefaultValue(PLSQLWarningsEnum.None)]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPlsqlWarnings)]
    public PLSQLWarningsEnum WarningsSevere
    {
      get
      {
        return m_plsqlCompilerFlags.WarningsSevere;
      }
      set
      {
        m_plsqlCompilerFlags.WarningsSevere = value;
      }
    }

    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionPlsqlWarningsPerformance)]
    [TypeConverter(typeof(OracleUILPropertyTypeConverter))]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPlsqlWarnings)]
    [DefaultValue(PLSQLWarningsEnum.None)]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlWarningsPerformance)]
    public PLSQLWarningsEnum WarningsPerformance
    {
      get
      {
        return m_plsqlCompilerFlags.WarningsPerformance;
      }
      set
      {
        m_plsqlCompilerFlags.WarningsPerformance = value;
      }
    }

    /// <summary>
    /// Free text with no converter, saved and loaded as-is like ConditionalFlags.
    /// </summary>
    [OracleUILPropertyNameAttribute(OracleRESStr.LblCaptionPlsqlWarningsOthers)]
    [OracleUILPropertyCategoryAttribute(OracleRESStr.LblCaptionPlsqlWarnings)]
    [OracleUILPropertyDescriptionAttribute(OracleRESStr.DescriptionPlsqlWarningsOthers)]
    public string WarningsOthers
    {
      get
      {
        return m_plsqlCompilerFlags.WarningsOthers;
      }
      set
      {
        m_plsqlCompilerFlags.WarningsOthers = value;
      }
    }

    #region Methods

    /// <summary>
    /// Leaves each value as the new flags object starts it; SetDefaultValues or
    /// ReadValuesFromRegistry fill in known values.
    /// </summary>
    internal OracleUILPLSQLParameters()
    {
      m_plsqlCompilerFlags = new PLSQLCompilerFlags(); // Creates the PLSQL compiler flags object.
    }

    /// <summary>
    /// Resets everything, then replaces each value whose key is present as a string. A key that is
    /// missing, is not a string or fails to parse keeps its default, because parse errors are
    /// caught and dropped. Enum names match without regard to case, so 'native' loads as Native.
    /// Debug.Value chooses the stored set, so Debug must hold a value before this runs.
    /// </summary>
    internal void ReadValuesFromRegistry()
    {
      // Must come first, because every key not found below relies on this reset rather than on an
      // earlier value.
      SetDefaultValues();

      IDictionary plsqlParameters =
        OracleSVCCfg.ReadPLSQLParametersFromRegistry(m_plsqlCompilerFlags.Debug.Value);

      // bool.Parse takes True or False in any letter case; any other text is ignored and false
      // stays.
      string strValue = plsqlParameters["UseCompileSettings"] as string;
      if (strValue != null)
      {
        try
        {
          m_bUseCompileSettings = bool.Parse(strValue);
        }
        catch (ArgumentNullException) { }
        catch (FormatException) { }
      }

      // Taken as-is, so a stored empty string clears the flags.
      strValue = plsqlParameters["ConditionalFlags"] as string;
      if (strValue != null)
      {
        m_plsqlCompilerFlags.ConditionalFlags = strValue;
      }

      // Enum.Parse also accepts a numeric string, so a stored number becomes the enum value with
      // that number even if no name is defined for it.
      strValue = plsqlParameters["OptimizationLevel"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.OptimizationLevel =
          (PLSQLOptimizationLevelEnum)Enum.Parse(typeof(PLSQLOptimizationLevelEnum),
          strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      // CodeType is the key WriteValuesToRegistry uses for CompileAs, and the two must stay in
      // step.
      strValue = plsqlParameters["CodeType"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.CompileAs =
          (PLSQLCompileAsEnum)Enum.Parse(typeof(PLSQLCompileAsEnum), strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      strValue = plsqlParameters["PLScopeSettings"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.PLScopeSettings =
          (PLSQLScopeSettingsEnum)Enum.Parse(typeof(PLSQLScopeSettingsEnum), strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      strValue = plsqlParameters["NLSLengthSemantics"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.NLSLengthSemantics =
          (LengthSemantics)Enum.Parse(typeof(LengthSemantics), strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      strValue = plsqlParameters["WarningsAll"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.WarningsAll =
          (PLSQLWarningsEnum)Enum.Parse(typeof(PLSQLWarningsEnum), strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      strValue = plsqlParameters["WarningsSevere"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.WarningsSevere =
          (PLSQLWarningsEnum)Enum.Parse(typeof(PLSQLWarningsEnum), strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      strValue = plsqlParameters["WarningsInformational"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.WarningsInformational =
          (PLSQLWarningsEnum)Enum.Parse(typeof(PLSQLWarningsEnum), strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      strValue = plsqlParameters["WarningsPerformance"] as string;
      if (strValue != null)
      {
        try
        {
          m_plsqlCompilerFlags.WarningsPerformance =
          (PLSQLWarningsEnum)Enum.Parse(typeof(PLSQLWarningsEnum), strValue, true);
        }
        catch (ArgumentNullException) { }
        catch (ArgumentException) { }
      }

      strValue = plsqlParameters["WarningsOthers"] as string;
      if (strValue != null)
      {
        m_plsqlCompilerFlags.WarningsOthers = strValue;
      }
    }

    /// <summary>
    /// Builds one string entry per value, using enum names so ReadValuesFromRegistry can parse them
    /// back. It then hands the list to OracleSVCCfg with Debug.Value, which selects the same set
    /// the read uses. The key names here must match the ones read.
    /// </summary>
    internal void WriteValuesToRegistry()
    {
      // SortedList keeps its entries ordered by key; each key is assigned once below, so the
      // indexer only adds.
      SortedList plsqlParameters = new SortedList();

      // bool.ToString gives True or False, which bool.Parse reads back.
      plsqlParameters["UseCompileSettings"] = m_bUseCompileSettings.ToString();
      plsqlParameters["ConditionalFlags"] = m_plsqlCompilerFlags.ConditionalFlags;
      // Enum.GetName returns null for a value without a name, such as an undefined number, and
      // that key then carries null.
      plsqlParameters["OptimizationLevel"] =
        Enum.GetName(typeof(PLSQLOptimizationLevelEnum), m_plsqlCompilerFlags.OptimizationLevel);
      plsqlParameters["WarningsAll"] =
        Enum.GetName(typeof(PLSQLWarningsEnum), m_plsqlCompilerFlags.WarningsAll);
      plsqlParameters["WarningsSevere"] =
        Enum.GetName(typeof(PLSQLWarningsEnum), m_plsqlCompilerFlags.WarningsSevere);
      plsqlParameters["WarningsInformational"] =
        Enum.GetName(typeof(PLSQLWarningsEnum), m_plsqlCompilerFlags.WarningsInformational);
      plsqlParameters["WarningsPerformance"] =
        Enum.GetName(typeof(PLSQLWarningsEnum), m_plsqlCompilerFlags.WarningsPerformance);
      plsqlParameters["WarningsOthers"] = m_plsqlCompilerFlags.WarningsOthers;
      plsqlParameters["CodeType"] =
        Enum.GetName(typeof(PLSQLCompileAsEnum), m_plsqlCompilerFlags.CompileAs);
      plsqlParameters["PLScopeSettings"] =
        Enum.GetName(typeof(PLSQLScopeSettingsEnum), m_plsqlCompilerFlags.PLScopeSettings);
      plsqlParameters["NLSLengthSemantics"] =
        Enum.GetName(typeof(LengthSemantics), m_plsqlCompilerFlags.NLSLengthSemantics);

      OracleSVCCfg.WritePLSQLParametersToRegistry(plsqlParameters,
        m_plsqlCompilerFlags.Debug.Value);
    }

    /// <summary>
    /// These values must agree with the DefaultValue attributes and with
    /// ShouldSerializeOptimizationLevel, so the grid treats freshly reset values as unchanged.
    /// </summary>
    internal void SetDefaultValues()
    {
      m_bUseCompileSettings = false;
      m_plsqlCompilerFlags.ConditionalFlags = String.Empty;
      // Example: Debug true gives One, Debug false gives Three, and Debug unset gives Default; the
      // property setter writes the same field.
      OptimizationLevel = m_plsqlCompilerFlags.Debug.HasValue ?
        m_plsqlCompilerFlags.Debug.Value ?
        PLSQLOptimizationLevelEnum.One : PLSQLOptimizationLevelEnum.Three :
        PLSQLOptimizationLevelEnum.Default;
      m_plsqlCompilerFlags.CompileAs = PLSQLCompileAsEnum.Interpreted;
      m_plsqlCompilerFlags.PLScopeSettings = PLSQLScopeSettingsEnum.IncludeNoIdentifier;
      m_plsqlCompilerFlags.NLSLengthSemantics = LengthSemantics.Byte;
      m_plsqlCompilerFlags.WarningsAll = PLSQLWarningsEnum.None;
      m_plsqlCompilerFlags.WarningsSevere = PLSQLWarningsEnum.None;
      m_plsqlCompilerFlags.WarningsInformational = PLSQLWarningsEnum.None;
      m_plsqlCompilerFlags.WarningsPerformance = PLSQLWarningsEnum.None;
      m_plsqlCompilerFlags.WarningsOthers = String.Empty;
    }

    /// <summary>
    /// Copies values into the existing objTo, which keeps its own flags object; Clone instead
    /// builds a new object holding a cloned flags object.
    /// </summary>
    internal static void CopyObjectProperties(OracleUILPLSQLParameters objFrom,
      OracleUILPLSQLParameters objTo)
    {
      objTo.m_bUseCompileSettings = objFrom.m_bUseCompileSettings;
      PLSQLCompilerFlags.CopyObjectProperties(objFrom.m_plsqlCompilerFlags, objTo.m_plsqlCompilerFlags);
    }

    /// <summary>
    /// The descriptor is fetched for the type rather than for an instance, so the changed attribute
    /// is the one TypeDescriptor keeps for OptimizationLevel on this class, not one tied to this
    /// object.
    /// </summary>
    internal void SetOptimizationLevelReadOnly(bool bReadOnly)
    {
      // Get the attributes.
      PropertyDescriptor descriptor =
        TypeDescriptor.GetProperties(this.GetType())["OptimizationLevel"];
      // ReadOnlyAttribute has no public setter, so the stored flag on this attribute instance is
      // changed through reflection below.
      ReadOnlyAttribute attr =
       (ReadOnlyAttribute)descriptor.Attributes[typeof(ReadOnlyAttribute)];

      // Change the private value of the isReadOnly field.
      FieldInfo fld = attr.GetType().GetField("isReadOnly",
        BindingFlags.Instance | BindingFlags.NonPublic);
      fld.SetValue(attr, bReadOnly);
    }
    #endregion

    #region ICloneable Members

    /// <summary>
    /// Copy of this object with its own clone of the compiler flags.
    /// </summary>
    public object Clone()
    {
      // The constructor's fresh flags object is replaced at once by a clone of this one's, so the
      // copy does not share flags with the source.
      OracleUILPLSQLParameters objClone = new OracleUILPLSQLParameters();
      objClone.m_bUseCompileSettings = m_bUseCompileSettings;
      objClone.m_plsqlCompilerFlags = (PLSQLCompilerFlags)m_plsqlCompilerFlags.Clone();
      return objClone;
    }

    #endregion
  }

  /// <summary>
  /// Property Category attribute to help in localizing property grid category titles.
  /// </summary>
  internal class OracleUILPropertyCategoryAttribute : CategoryAttribute
  {
    /// <summary>
    /// Resolved once, when the attribute is constructed.
    /// </summary>
    private string m_strLocalizedCategoryName;

    public OracleUILPropertyCategoryAttribute(OracleRESStr resStr)
    {
      m_strLocalizedCategoryName = OracleSVCRes.GetString(resStr);
    }

    /// <summary>
    /// CategoryAttribute asks this override for the heading, and the argument is ignored so the
    /// resource text always wins.
    /// </summary>
    protected override string GetLocalizedString(string value)
    {
      return m_strLocalizedCategoryName;
    }
  }

  /// <summary>
  ///  Generic display name attribute to display the property names of the property in
  ///  property grids.
  /// </summary>
  internal class OracleUILPropertyNameAttribute : DisplayNameAttribute
  {
    /// <summary>
    /// Setting the protected DisplayNameValue makes the grid show the resource text instead of the
    /// property name.
    /// </summary>
    public OracleUILPropertyNameAttribute(OracleRESStr resStr)
    {
      this.DisplayNameValue = OracleSVCRes.GetString(resStr);
    }
  }

  /// <summary>
  ///  Generic description attribute to display the property descriptions of the property in
  ///  property grids.
  /// </summary>
  internal class OracleUILPropertyDescriptionAttribute : DescriptionAttribute
  {
    /// <summary>
    /// Setting the protected DescriptionValue supplies the resource text as the property's help
    /// description.
    /// </summary>
    public OracleUILPropertyDescriptionAttribute(OracleRESStr resStr)
    {
      this.DescriptionValue = OracleSVCRes.GetString(resStr);
    }
  }

  /// <summary>
  /// This is the very generic type converter to convert to and fro from the resource string to enum values
  /// of the specified type.
  /// </summary>
  internal class OracleUILPropertyTypeConverter : TypeConverter
  {
    /// <summary>
    /// The enum type of the property this converter serves; every method branches on it.
    /// </summary>
    private System.Type m_type;

    /// <summary>
    /// Shared by all converter instances and filled once, the first time a converter for the
    /// matching type is built. Each table holds both directions, value to text and text to value,
    /// so one indexer serves both ConvertTo and ConvertFrom.
    /// </summary>
    private static Hashtable s_hashOptimizationLevel;
    private static Hashtable s_hashPlscopeSettings;
    private static Hashtable s_hashPlsqlCompileAs;

    /// <summary>
    /// Receives the property's type when the converter is created from the TypeConverter attribute.
    /// </summary>
    public OracleUILPropertyTypeConverter(System.Type type)
    {
      m_type = type;

      // Example: ConvertTo on Two returns "2", and ConvertFrom on "2" returns Two.
      if (type == typeof(PLSQLOptimizationLevelEnum) && s_hashOptimizationLevel == null)
      {
        s_hashOptimizationLevel = new Hashtable(8);
        s_hashOptimizationLevel.Add(PLSQLOptimizationLevelEnum.Zero, "0");
        s_hashOptimizationLevel.Add(PLSQLOptimizationLevelEnum.One, "1");
        s_hashOptimizationLevel.Add(PLSQLOptimizationLevelEnum.Two, "2");
        s_hashOptimizationLevel.Add(PLSQLOptimizationLevelEnum.Three, "3");

        s_hashOptimizationLevel.Add("0", PLSQLOptimizationLevelEnum.Zero);
        s_hashOptimizationLevel.Add("1", PLSQLOptimizationLevelEnum.One);
        s_hashOptimizationLevel.Add("2", PLSQLOptimizationLevelEnum.Two);
        s_hashOptimizationLevel.Add("3", PLSQLOptimizationLevelEnum.Three);
      }
      else if (type == typeof(PLSQLScopeSettingsEnum) && s_hashPlscopeSettings == null)
      {
        // Display strings come from resources, so the text shown and matched depends on the loaded
        // resources; strDefaultValue is reused for each entry.
        s_hashPlscopeSettings = new Hashtable(4);
        String strDefaultValue = OracleSVCRes.GetString(OracleRESStr.PLSCOPESettingsIncludeAllIdentifiers);
        s_hashPlscopeSettings.Add(PLSQLScopeSettingsEnum.IncludeAllIdentifiers, strDefaultValue);
        s_hashPlscopeSettings.Add(strDefaultValue, PLSQLScopeSettingsEnum.IncludeAllIdentifiers);

        strDefaultValue = OracleSVCRes.GetString(OracleRESStr.PLSCOPESettingsIncludeNoIdentifier);
        s_hashPlscopeSettings.Add(PLSQLScopeSettingsEnum.IncludeNoIdentifier, strDefaultValue);
        s_hashPlscopeSettings.Add(strDefaultValue, PLSQLScopeSettingsEnum.IncludeNoIdentifier);
      }
      else if (type == typeof(PLSQLCompileAsEnum) && s_hashPlsqlCompileAs == null)
      {
        // Hashtable string keys match case-sensitively, so only these exact uppercase texts
        // convert back.
        s_hashPlsqlCompileAs = new Hashtable(4);
        s_hashPlsqlCompileAs.Add(PLSQLCompileAsEnum.Interpreted, "INTERPRETED");
        s_hashPlsqlCompileAs.Add(PLSQLCompileAsEnum.Native, "NATIVE");

        s_hashPlsqlCompileAs.Add("INTERPRETED", PLSQLCompileAsEnum.Interpreted);
        s_hashPlsqlCompileAs.Add("NATIVE", PLSQLCompileAsEnum.Native);
      }

    }

    /// <summary>
    /// Builds the drop-down for the property type. For the optimization level it reads Debug from
    /// the edited object, so context.Instance must be an OracleUILPLSQLParameters.
    /// </summary>
    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      if (m_type == typeof(PLSQLOptimizationLevelEnum))
      {
        PLSQLCompilerFlags compilerFlags =
          (context.Instance as OracleUILPLSQLParameters).CompilerFlags;

        // With Debug unset no level is offered; Debug true offers Zero and One, and Debug false
        // offers Two and Three, each pair holding the default that SetDefaultValues picks.
        if (compilerFlags.Debug == null)
        {
          return new StandardValuesCollection(new object[0]);
        }
        else
        {
          if (compilerFlags.Debug.Value)
            return new StandardValuesCollection(new object[]
              { PLSQLOptimizationLevelEnum.Zero, PLSQLOptimizationLevelEnum.One });
          else
            return new StandardValuesCollection(new object[]
              { PLSQLOptimizationLevelEnum.Two,
                PLSQLOptimizationLevelEnum.Three });
        }
      }
      else if (m_type == typeof(PLSQLCompileAsEnum))
      {
        return new StandardValuesCollection(new object[] { PLSQLCompileAsEnum.Interpreted, PLSQLCompileAsEnum.Native });
      }
      else if (m_type == typeof(PLSQLScopeSettingsEnum))
      {
        return new StandardValuesCollection(new object[] { PLSQLScopeSettingsEnum.IncludeAllIdentifiers,
          PLSQLScopeSettingsEnum.IncludeNoIdentifier });
      }
      else if (m_type == typeof(LengthSemantics))
      {
        return new StandardValuesCollection(new object[] { LengthSemantics.Byte,
          LengthSemantics.Char });
      }
      else if (m_type == typeof(PLSQLWarningsEnum))
      {
        // None is listed too, although ConvertTo turns it into null.
        return new StandardValuesCollection(new object[] { PLSQLWarningsEnum.Disable,
          PLSQLWarningsEnum.None, PLSQLWarningsEnum.Enable });
      }

      // Any other type gets every value its enum defines.
      return new StandardValuesCollection(Enum.GetValues(context.PropertyDescriptor.PropertyType));
    }

    /// <summary>
    /// Turns grid text back into an enum value. Null becomes each type's Default, or None for
    /// warnings, mirroring ConvertTo. Table-backed types look the text up in their two-way table,
    /// where unknown text yields null. The other types parse by exact, case-sensitive name.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
      if (value == null)
      {
        if (m_type == typeof(PLSQLCompileAsEnum))
          return PLSQLCompileAsEnum.Default;
        else if (m_type == typeof(LengthSemantics))
          return LengthSemantics.Default;
        else if (m_type == typeof(PLSQLOptimizationLevelEnum))
          return PLSQLOptimizationLevelEnum.Default;
        else if (m_type == typeof(PLSQLScopeSettingsEnum))
          return PLSQLScopeSettingsEnum.Default;
        else if (m_type == typeof(PLSQLWarningsEnum))
          return PLSQLWarningsEnum.None;
      }

      // Example: "3" gives Three and "NATIVE" gives Native.
      if (m_type == typeof(PLSQLOptimizationLevelEnum))
        return s_hashOptimizationLevel[value];
      else if (m_type == typeof(PLSQLScopeSettingsEnum))
        return s_hashPlscopeSettings[value];
      else if (m_type == typeof(PLSQLCompileAsEnum))
        return s_hashPlsqlCompileAs[value];

      // Example: "Char" gives LengthSemantics.Char for the length semantics property.
      return Enum.Parse(m_type, value as string);
    }

    /// <summary>
    /// Turns an enum value into display text and ignores destinationType, which CanConvertTo
    /// already limits to string. Default, or None for warnings, becomes null, which ConvertFrom
    /// maps back to the same value. value.ToString is parsed back to the enum only to test for that
    /// case.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
    {
      if ((m_type == typeof(PLSQLCompileAsEnum)
        && (PLSQLCompileAsEnum)Enum.Parse(typeof(PLSQLCompileAsEnum), value.ToString()) == PLSQLCompileAsEnum.Default)
        || (m_type == typeof(LengthSemantics)
        && (LengthSemantics)Enum.Parse(typeof(LengthSemantics), value.ToString()) == LengthSemantics.Default)
        || (m_type == typeof(PLSQLOptimizationLevelEnum)
        && (PLSQLOptimizationLevelEnum)Enum.Parse(typeof(PLSQLOptimizationLevelEnum), value.ToString()) == PLSQLOptimizationLevelEnum.Default)
        || (m_type == typeof(PLSQLScopeSettingsEnum)
        && (PLSQLScopeSettingsEnum)Enum.Parse(typeof(PLSQLScopeSettingsEnum), value.ToString()) == PLSQLScopeSettingsEnum.Default)
        || (m_type == typeof(PLSQLWarningsEnum)
        && (PLSQLWarningsEnum)Enum.Parse(typeof(PLSQLWarningsEnum), value.ToString()) == PLSQLWarningsEnum.None))
      {
        return null;
      }

      // For the table-backed types, a value that is missing from the table converts to null. For
      // example, PLSQLOptimizationLevelEnum.Default is caught above, but any other level outside
      // Level0 to Level3 would come out as null here.
      if (m_type == typeof(PLSQLOptimizationLevelEnum))
        return s_hashOptimizationLevel[value];
      else if (m_type == typeof(PLSQLScopeSettingsEnum))
        return s_hashPlscopeSettings[value];
      else if (m_type == typeof(PLSQLCompileAsEnum))
        return s_hashPlsqlCompileAs[value];

      // The remaining types show the enum name, such as Char for LengthSemantics.Char or Enable
      // for a warning category.
      return Enum.GetName(m_type, value);
    }

    #region Overrides to make this a standard values type converter

    /// <summary>
    /// Returning true makes GetStandardValues the source of the grid's drop-down list.
    /// </summary>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Gets a value indicating whether the list of standard values returned from 
    /// System.ComponentModel.TypeConverter.GetStandardValues(System.IServiceProvider) is an exclusive list.
    /// </summary>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      // Since the list is exclusive, only the listed values can be chosen and typed free text is
      // not offered.
      return true;
    }

    #endregion

    /// <summary>
    /// Only strings are accepted as input, which is what the two-way tables and Enum.Parse take.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
    {
      if (sourceType != typeof(string))
        return false;

      return true;
    }

    /// <summary>
    /// Only string output is declared, matching the strings and nulls that ConvertTo returns.
    /// </summary>
    public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
    {
      if (destinationType != typeof(string))
        return false;

      return true;
    }
  }
}
