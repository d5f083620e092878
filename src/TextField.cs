/*
 * Holds one field's settings as plain state that can be read and set. The constructors chain from
 * the widest to the narrowest, so each one sets only its own extra values and leaves the rest at
 * the field defaults.
 */
using System;
using System.Globalization;

namespace Brilerex.Utilities.FileParser{
  /// <summary>
  /// One field of a table: its name, data type and how its value is written in a data line.
  /// </summary>
  public class TextField{

    private string name;
    private TypeCode dataType;
    /// <summary>
    /// Stays zero unless it is set. The schema tests refuse a fixed-width field that has no length
    /// above zero.
    /// </summary>
    private int length = 0;
    private bool quoted = false;
    private NumberFormatInfo numberFormat;
    /// <summary>
    /// Right alignment is the default, so in the preview test a field created without an alignment
    /// pads on the left, as in "  1234,50".
    /// </summary>
    private FieldAlignment alignment = FieldAlignment.AlignRight;
    private string format = String.Empty;

    public TextField(string name, TypeCode dataType){
      this.name = name;
      this.dataType = dataType;
    }

    public TextField(string name, TypeCode dataType, bool quoted, NumberFormatInfo numberFormat, string format)
      : this(name, dataType){
      this.quoted = quoted;
      this.numberFormat = numberFormat;
      this.format = format;
    }

    public TextField(string name, TypeCode dataType, int length, bool quoted, NumberFormatInfo numberFormat,
      FieldAlignment alignment, string format) : this(name, dataType, quoted, numberFormat, format){
      this.length = length;
      this.alignment = alignment;
    }

    public string Name{
      get{return this.name;}
      set{this.name = value;}
    }

    public TypeCode DataType{
      get{return this.dataType;}
      set{this.dataType = value;}
    }

    public int Length{
      get{return this.length;}
      set{this.length = value;}
    }

    public bool Quoted{
      get{return this.quoted;}
      set{this.quoted = value;}
    }

    public FieldAlignment Alignment{
      get{return this.alignment;}
      set{this.alignment = value;}
    }

    public string Format{
      get{return this.format;}
      set{this.format = value;}
    }
  }
}
