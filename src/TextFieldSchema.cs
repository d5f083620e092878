/*
 * Loads a multi-table text-file schema from XML into file-wide settings and a list of
 * TableDescriptor objects, and can write the same settings back out as XML. Setting FilePath or
 * using the file constructor runs SchemaSanityCheck and then ParseMultiTableSchema, which rebuilds
 * the descriptor list. The parameterless constructor keeps the defaults, so callers can build
 * descriptors with CreateNewDescriptor and then call Save. Both the parser and CreateNewDescriptor
 * use GetDescriptorForMarker to keep every table's marker distinct. CreateDataTable turns one
 * descriptor's fields into typed DataTable columns.
 */
using System;
using System.Xml;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Text;

namespace Brilerex.Utilities.FileParser{
	internal class TextFieldSchema{
    
    /// <summary>
    /// Keeps insertion order, which is the order Save writes TABLE elements in; parsing swaps in a
    /// new list.
    /// </summary>
    private List<TableDescriptor> tableDescriptors = new List<TableDescriptor>();
    
    private string filePath = string.Empty;
    /// <summary>
    /// These defaults stay in effect for any FILE attribute the loaded XML omits, because parsing
    /// overwrites only the attributes that are present.
    /// </summary>
    private string fileEncoding = "Windows-1252";
    private char delimiter = ';';
    private char quoteCharacter = '"';
    private FileFormat fileFormat = FileFormat.Delimited;
    private char decimalSymbol = '.';
    private char groupingSymbol = ',';
		
    /// <summary>
    /// Leaves FilePath empty and parses nothing, so the descriptor list starts empty for building a
    /// schema in code.
    /// </summary>
    public TextFieldSchema(){}

		public TextFieldSchema(string file){
			this.filePath = file;
      this.ParseMultiTableSchema();
		}
    
    public string FilePath{
			get{return this.filePath;} 
      // Assigning a path loads and parses it at once, so XML and validation exceptions propagate
      // out of this setter.
      set{
        this.filePath = value;
        this.ParseMultiTableSchema();
      }
    }

    public string FileEncoding{
      get{return this.fileEncoding;}
      set{this.fileEncoding = value;}
    }

    public char Delimiter{
      get{return this.delimiter;}
      set{this.delimiter = value;}
    }

    public char QuoteCharacter{
      get{return this.quoteCharacter;}
      set{this.quoteCharacter = value;}
    }

    public FileFormat FileFormat{
      get{return this.fileFormat;}
      set{this.fileFormat = value;}
    }
   
    /// <summary>
    /// Returns the live list, so descriptors added to it directly skip the marker-uniqueness check
    /// in CreateNewDescriptor.
    /// </summary>
    public List<TableDescriptor> TableDescriptors{
      get{return this.tableDescriptors;}
    }

    /// <summary>
    /// Applied to each field only while the schema is parsed; changing it afterwards leaves fields
    /// that were already built unchanged.
    /// </summary>
    public char DecimalSymbol{
      get{return this.decimalSymbol;}
      set{this.decimalSymbol = value;}
    }

    public char GroupingSymbol{
      get{return this.groupingSymbol;}
      set{this.groupingSymbol = value;}
    }

    /// <summary>
    /// A null marker becomes empty before the duplicate check, so at most one descriptor can lack a
    /// marker; the TableDescriptor constructor runs first, so a blank name throws before the marker
    /// is checked.
    /// </summary>
    public TableDescriptor CreateNewDescriptor(string tblName, string dataLineMarker){
      if(dataLineMarker == null) dataLineMarker = "";

      TableDescriptor descriptor = new TableDescriptor(tblName, dataLineMarker);

      if(this.tableDescriptors == null){
        this.tableDescriptors = new List<TableDescriptor>();
      }

      if(this.GetDescriptorForMarker(dataLineMarker) != null){
        throw new ApplicationException("Schema with multiple tables must have different marker for each table.");
      }
      
      this.tableDescriptors.Add(descriptor);
      return descriptor;
    }

    /// <summary>
    /// Scans the whole list and keeps the last descriptor whose name matches exactly; it returns
    /// null when none matches.
    /// </summary>
    public TableDescriptor GetDescriptorForTable(string tblName){
      TableDescriptor descriptor = null;
      foreach(TableDescriptor d in this.tableDescriptors){
        if(tblName.Equals(d.Name)){
          descriptor = d;
        }
      }
      return descriptor;
    }

    /// <summary>
    /// The comparison is exact and case-sensitive, and while markers are kept unique there is at
    /// most one match.
    /// </summary>
    public TableDescriptor GetDescriptorForMarker(string marker){
      TableDescriptor descriptor = null;
      foreach(TableDescriptor d in this.tableDescriptors){
        if(marker.Equals(d.DataLineMarker)){
          descriptor = d;
        }
      }
      return descriptor;
    }

    /// <summary>
    /// Columns follow the descriptor's field order; a TypeCode outside the listed cases, such as
    /// UInt32, leaves the column at DataColumn's default type, String.
    /// </summary>
    public DataTable CreateDataTable(TableDescriptor tableDescriptor){

			if(tableDescriptor == null){
				throw new ArgumentNullException("tableDescriptor");
			}

			DataTable table = new DataTable(tableDescriptor.Name);
			
			DataColumn dc;
			
			foreach(TextField field in tableDescriptor.TextFields){
				
				dc = new DataColumn(field.Name);

				switch(field.DataType){

				case TypeCode.Boolean:
					dc.DataType = Type.GetType("System.Boolean");
					break;
				case TypeCode.Byte:
					dc.DataType = Type.GetType("System.Byte");
					break;
				case TypeCode.Char:
					dc.DataType = Type.GetType("System.Char");
					break;
				case TypeCode.DateTime:
					dc.DataType= Type.GetType("System.DateTime");
					break;
				case TypeCode.Decimal:
					dc.DataType = Type.GetType("System.Decimal");
					break;
				case TypeCode.Double:
					dc.DataType = Type.GetType("System.Double");
					break;
				case TypeCode.Int16:
					dc.DataType = Type.GetType("System.Int16");
					break;
				case TypeCode.Int32:
					dc.DataType = Type.GetType("System.Int32");
					break;
				case TypeCode.Int64:
					dc.DataType= Type.GetType("System.Int64");
					break;
				case TypeCode.Object:
					dc.DataType= Type.GetType("System.Object");
					break;
				case TypeCode.Single:
					dc.DataType = Type.GetType("System.Single");
					break;
				case TypeCode.String:
					dc.DataType = Type.GetType("System.String");
					break;
				}
				table.Columns.Add(dc);
			}
			return table;
		}

    /// <summary>
    /// Writes a FILE root with its namespace attributes and the file-wide settings, then one TABLE
    /// per descriptor in list order; it returns true whenever it finishes, and write errors surface
    /// as exceptions.
    /// </summary>
    public bool Save(string schemaFile){

      XmlTextWriter writer = new XmlTextWriter(schemaFile, System.Text.Encoding.UTF8);
      writer.Formatting = Formatting.Indented;
      writer.WriteStartElement("FILE");
      writer.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
      writer.WriteAttributeString("xsi:schemaLocation", "urn:file-parsing-schema FileParsingSchema.xsd");
      writer.WriteAttributeString("xmlns", "urn:file-parsing-schema");

      writer.WriteAttributeString("FileFormat", this.fileFormat.ToString());
      if(this.fileFormat == FileFormat.Delimited && !this.delimiter.ToString().Equals(String.Empty)){
        writer.WriteAttributeString("Delimiter", this.delimiter.ToString());
      }
      if(!this.quoteCharacter.ToString().Equals(String.Empty)){ 
        writer.WriteAttributeString("QuoteCharacter", this.quoteCharacter.ToString());
      }
      writer.WriteAttributeString("DecimalSymbol", this.decimalSymbol.ToString());
      writer.WriteAttributeString("GroupingSymbol", this.groupingSymbol.ToString());
      // An empty encoding name is written as windows-1252, so the saved file always carries an
      // encoding.
      if(!this.fileEncoding.Equals(String.Empty)){
        writer.WriteAttributeString("FileEncoding", this.fileEncoding);
      }else{
        writer.WriteAttributeString("FileEncoding", "windows-1252");
      }

      foreach(TableDescriptor tableDescriptor in this.tableDescriptors){
        this.WriteTableDescriptor(writer, this.fileFormat, tableDescriptor);
      }

      writer.WriteEndElement();
      writer.Close();
      return true;
    }

    /// <summary>
    /// Writes Length and Alignment only for fixed-width files, Quoted only when true, and Format
    /// and Marker only when non-empty, so a reload gets the parser's defaults for each omitted
    /// attribute.
    /// </summary>
    private void WriteTableDescriptor(XmlWriter writer, FileFormat format, TableDescriptor tableDescriptor){
      
      writer.WriteStartElement("TABLE");
      writer.WriteAttributeString("Name", tableDescriptor.Name);
      
      if(!tableDescriptor.DataLineMarker.Equals(String.Empty)){
        writer.WriteAttributeString("Marker", tableDescriptor.DataLineMarker);
      }

			foreach(TextField field in tableDescriptor.TextFields)
			{
        writer.WriteStartElement("FIELD");
        writer.WriteAttributeString("Name", field.Name);

				writer.WriteAttributeString("DataType", field.DataType.ToString());
				if(field.Quoted)
				{
          writer.WriteAttributeString("Quoted", field.Quoted.ToString());
				}
        if(format == FileFormat.FixedWidth){
				  writer.WriteAttributeString("Length", field.Length.ToString());
        }
			  if(!field.Format.Equals(String.Empty)){
				  writer.WriteAttributeString("Format",field.Format);
			  }
				if(format == FileFormat.FixedWidth)
				{
          writer.WriteAttributeString("Alignment", field.Alignment.ToString());
				}
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
    }

		private void ParseMultiTableSchema(){

      // The sanity check loads the file on its own first, so a schema with several tables fails on
      // missing markers before any attribute is read.
      this.SchemaSanityCheck();

			XmlDocument doc = new XmlDocument();
      doc.Load(this.filePath);

			// Only the first FILE element is used; GetElementsByTagName matches names
			// case-sensitively, which is why the message mentions case.
			XmlNodeList nodeList = doc.GetElementsByTagName("FILE");

			if(nodeList.Count == 0)
			{
				throw new XmlException("Could not locate the 'FILE' node." + Environment.NewLine + 
					"The Schema is case sensitive.");
			}

			XmlNode fileNode = nodeList[0];

			foreach(XmlAttribute attribute in fileNode.Attributes)
			{
				// Attribute names match case-insensitively; each single-character setting keeps
				// only the first character of its value, so Delimiter="||" yields '|', and an
				// empty value throws IndexOutOfRangeException.
				switch(attribute.Name.ToLower())
				{
				case "fileformat":
          this.fileFormat = (FileFormat)Enum.Parse(typeof(FileFormat),attribute.Value);
					break;

				case "delimiter":
					this.delimiter = attribute.Value[0];
					break;

				case "quotecharacter":
					this.quoteCharacter = attribute.Value[0];
					break;
        
        case "fileencoding":
          this.fileEncoding = attribute.Value;
          break;
        
        case "decimalsymbol":
          this.decimalSymbol = attribute.Value[0];
          break;
        
        case "groupingsymbol":
          this.groupingSymbol = attribute.Value[0];
          break;

        default:
					// The namespace declarations that Save writes are accepted and ignored; any
					// other unknown attribute aborts loading.
					if(!(attribute.Name.ToLower().Equals("xmlns:xsi") ||
               attribute.Name.ToLower().Equals("xsi:schemalocation") ||
               attribute.Name.ToLower().Equals("xmlns"))){
            throw new NotSupportedException("The attribute '" + attribute.Name + "' is not supported.");
          }
          break;
				}
			}

      // Replaced only after the file settings are read, so a failure in a later table leaves a
      // partly filled list.
      this.tableDescriptors = new List<TableDescriptor>();

      // Every child of FILE but a comment is read as a table, and its element name is not checked.
      foreach(XmlNode tableNode in fileNode.ChildNodes){
        if(tableNode.NodeType == XmlNodeType.Comment) continue;
        
        string name = null;
        string marker = null;

        foreach(XmlAttribute attribute in tableNode.Attributes){
          switch(attribute.Name.ToLower()){
            case "name":
              name = attribute.Value;
              break;
            case "marker":
              marker = attribute.Value;
              break;
            default:
              throw new NotSupportedException("The attribute '" + attribute.Name + "' is not supported.");
          }
        }
        
        if(marker == null){
          marker = "";
        }

        // A table element without a Name attribute leaves name null, which the TableDescriptor
        // constructor rejects.
        TableDescriptor descriptor = new TableDescriptor(name, marker);

        XmlNodeList fieldNodes = tableNode.ChildNodes;
        foreach(XmlNode fieldNode in fieldNodes){
          if(fieldNode.NodeType == XmlNodeType.Comment) continue;
          
          if(fieldNode.Name != "FIELD"){
            throw new NotSupportedException("The node '" + fieldNode.Name + "' is not supported.");
          }
      
          string fName = string.Empty;
          // Defaults for a FIELD: String type, unquoted, length 0, empty format and right
          // alignment.
          TypeCode fDataType = TypeCode.String;
          bool fQuoted = false;
          int fLength = 0;
          string fFormat = String.Empty;
          FieldAlignment fAlignment = FieldAlignment.AlignRight;
        
          foreach(XmlAttribute attribute in fieldNode.Attributes)
          {
            switch(attribute.Name.ToLower())
            {
            case "name":
              fName = attribute.Value;
              break;

            case "datatype":
              // Enum.Parse is case-sensitive here and takes TypeCode names such as Int32 or
              // Decimal, the same text that Save writes.
              fDataType = (TypeCode)Enum.Parse(typeof(TypeCode),attribute.Value);
              break;
            
            case "quoted":
              fQuoted = bool.Parse(attribute.Value);
              break;
            
            case "length":
              fLength = int.Parse(attribute.Value);
              break;

            case "alignment":
              fAlignment = (FieldAlignment)Enum.Parse(typeof(FieldAlignment),attribute.Value);
              break;
            
            case "format":
              fFormat = attribute.Value;
              break;
            
            default:
              throw new NotSupportedException("The attribute '" + attribute.Name + "' is not supported.");
            }
          }

          if(fName.Trim().Length == 0){
            throw new ArgumentException("The attribute 'Name' cannot be blank");
          }
          // Uses the file format already read from FILE, which is parsed before any table.
          if(this.fileFormat == FileFormat.FixedWidth && fLength <= 0){
            throw new ArgumentOutOfRangeException(
              "A 'Length' attribute > 0 must be specified for all " + 
              "fields in a fixed width file.");
          }

          /*create a new number format provider based on the existing one*/
          NumberFormatInfo tempInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
          
          /*we do not allow character '0' as a possible decimal symbol. if this
            symbol turns up, we'll interpret it as if it hasn't been set*/
          if(this.decimalSymbol != '0'){
            tempInfo.NumberDecimalSeparator = this.decimalSymbol.ToString();
          }
          if(this.groupingSymbol != '0'){
            tempInfo.NumberGroupSeparator = this.groupingSymbol.ToString();
          }

          TextField field;
          // Only fixed-width fields receive a length and alignment; delimited fields use the
          // shorter constructor.
          if(this.fileFormat == FileFormat.FixedWidth){
          field = new TextField(fName,fDataType,fLength,
                                fQuoted,tempInfo,fAlignment,fFormat);
          }else{
            field = new TextField(fName,fDataType,fQuoted,tempInfo,fFormat);
          }
          
          descriptor.TextFields.Add(field);

        } // fields

        // The duplicate check runs after all fields are built, so a repeated marker is reported
        // only once its table has parsed cleanly.
        if(this.GetDescriptorForMarker(marker) != null){
          throw new ApplicationException("Schema with multiple tables must have different marker for each table.");
        }

        this.tableDescriptors.Add(descriptor);
      
      }//tables
		}
  
    /// <summary>
    /// Counts TABLE elements anywhere in the document; when there are two or more, each needs a
    /// non-empty Marker, whose name is matched case-insensitively, while a single table may omit
    /// it.
    /// </summary>
    private void SchemaSanityCheck(){
      /*make sure that schema with multiple TABLE nodes all have the 'Marker' attributes set*/

			XmlDocument doc = new XmlDocument();
      doc.Load(this.filePath);

			XmlNodeList nodeList = doc.GetElementsByTagName("TABLE");
			
      // Stays true unless some table lacks a marker; with one table or none the loop is skipped.
      bool sanity = true;
      
      if(nodeList.Count > 1){
        foreach(XmlNode tableNode in nodeList){
          bool valid = false;
          foreach(XmlAttribute attribute in tableNode.Attributes){
            if(attribute.Name.ToLower().Equals("marker") && !attribute.Value.Equals(string.Empty)){
              valid = true;
              break;
            }
          }
          sanity &= valid;
        }
      }

      if(!sanity){
        throw new ApplicationException("Schema with multiple tables must have markers set for each table.");
      }

    }//method

	}
}
