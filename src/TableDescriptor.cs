/*
 * Holds one table's name, its marker string used for lookup by marker, and its ordered field
 * collection; the constructor requires a name, but the setters accept any value later.
 */
using System;

namespace Brilerex.Utilities.FileParser{
	public class TableDescriptor{
    
    private string name;
    private string dataLineMarker;
        
    private TextFieldCollection textFields = new TextFieldCollection();

    public TableDescriptor(string tableName, string lineMarker){
			// Only the constructor rejects a null or empty name; lineMarker is stored exactly as
			// given, even when null.
			if(tableName == null || tableName.Equals(String.Empty)) {
        throw new ApplicationException("Table name cannot be empty or null.");
      }
			this.name = tableName;
      this.dataLineMarker = lineMarker;
		}
		
		public string Name{
			get{return this.name;}
      set{this.name = value;}
    }
    
    public string DataLineMarker{
			get{return this.dataLineMarker;}
      set{this.dataLineMarker = value;}
    }

	  public TextFieldCollection TextFields{
      get{return this.textFields;}
    }
	}
}
