/*
 * Holds the raw database, schema, name, type and owner-object parts of a database object. At
 * construction it also builds a qualified full name from the converter-validated forms of those
 * parts. The getters return the raw parts unchanged, and only FullName uses the validated values.
 */
namespace Devart.SytaTor
{
  public class DbObjectInfo
  {
    private string name;
    private string schema;
    private string database;
    private string dbType;
    private string fullName;
    private string ownerObjectName;
    private string ownerObjectType;

    /// <summary>
    /// The converter is used during construction, so it must be supplied. Each part is validated
    /// with the same option set before the parts are joined.
    /// </summary>
    public DbObjectInfo(string database, string schema, string name, string dbType, string ownerObjectName,
      string ownerObjectType, ISchemaObjectNameConverter nameConverter)
    {
      this.database = database;
      this.schema = schema;
      this.name = name;
      this.dbType = dbType;
      this.ownerObjectName = ownerObjectName;
      this.ownerObjectType = ownerObjectType;
      string validatedName = nameConverter.Validate(name, ValidateOptions.ObjectName | ValidateOptions.TableQualifier | ValidateOptions.Level2Qualifier);
      string validatedDatabase = nameConverter.Validate(database, ValidateOptions.ObjectName | ValidateOptions.TableQualifier | ValidateOptions.Level2Qualifier);

      // A null or empty schema is left out, so the prefix is the validated database alone.
      if (!string.IsNullOrEmpty(schema))
      {
        string validatedOwner = nameConverter.Validate(schema, ValidateOptions.ObjectName | ValidateOptions.TableQualifier | ValidateOptions.Level2Qualifier);
        this.fullName = nameConverter.Build(validatedDatabase, validatedOwner);
      }
      else
      {
        this.fullName = validatedDatabase;
      }

      // With an owner object the name gets two more parts after the prefix. For example, database
      // Sales, schema dbo, owner T and name IX give Build(Build(Sales, dbo), T, IX); without an
      // owner it is Build(prefix, name).
      if (!string.IsNullOrEmpty(ownerObjectName))
      {
        string validatedownerObjectName = nameConverter.Validate(ownerObjectName, ValidateOptions.ObjectName | ValidateOptions.TableQualifier | ValidateOptions.Level2Qualifier);
        this.fullName = nameConverter.Build(this.fullName, validatedownerObjectName, validatedName);
      }
      else
      {
        this.fullName = nameConverter.Build(this.fullName, validatedName);
      }
    }

    public string Name
    {
      get { return this.name; }
    }

    public string Schema
    {
      get { return this.schema; }
    }

    public string Database
    {
      get { return this.database; }
    }

    public string DbType
    {
      get { return dbType; }
    }

    public string OwnerObjectName
    {
      get { return ownerObjectName; }
    }

    public string OwnerObjectType
    {
      get { return ownerObjectType; }
    }

    public string FullName
    {
      get { return fullName; }
    }
  }
}
