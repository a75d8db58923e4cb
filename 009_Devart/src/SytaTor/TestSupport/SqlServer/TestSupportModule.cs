/*
 * Plugs SQL Server unit-test support into the shell as a module. Attach registers named command
 * handlers in the SqlUnitTest group with one shared CommandTargetHelper, creates the test executor
 * and repository services, and may hook IDE closing. The shell then routes InvokeCommand and
 * UpdateCommand through that helper to the private *_Invoke handlers. Each handler works out a
 * database, schema or procedure from the command's instance object and hands off to a wizard,
 * TestUtils or the executor service. GetService and CreateToolWindowControl expose the two
 * services and the manager and results windows by GUID, and GetService returns null for both
 * services until Attach has run.
 */
#region Using directives

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using Devart.Shell.Wizards;
using Devart.SytaTor.TestSupport.SqlServer.UI.Wizards;
using ICommand = Devart.Shell.ICommand;

using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.SqlServer;

#endregion

namespace Devart.SytaTor.TestSupport.SqlServer
{
  /// <summary>
  /// SetupUI passes this class GUID, read through GetType().GUID, to UiRegistrar.
  /// </summary>
  [Guid("DBF94667-B96B-4D63-9919-187D05CBF4B8")]
  public class TestSupportModule : IModule, ICommandTarget
  {
    #region Private Fields

    /// <summary>
    /// Holds the table that maps command names to handlers; every ICommandTarget member below
    /// delegates to it.
    /// </summary>
    private CommandTargetHelper commandTargetHelper = new CommandTargetHelper();
    /// <summary>
    /// Created in Attach; GetService returns it, and RunTest_Invoke starts runs on it.
    /// </summary>
    private TestExecutorService testExecutorService;
    /// <summary>
    /// Created in Attach and disposed in Detach.
    /// </summary>
    private TestRepository testRepository;

    #endregion

    #region Private Methods

    private void RegisterCommandHandlers()
    {
      // Only RunAllTests gets an update handler; the others pass null for update, and UnitTests
      // passes null for invoke too.
      RegisterCommandHandlers("UnitTests", "SqlUnitTest", null, null);
      RegisterCommandHandlers("InstallTestingFramework", "SqlUnitTest", Install_Invoke, null);
      RegisterCommandHandlers("UninstallTestingFramework", "SqlUnitTest", Uninstall_Invoke, null);
      RegisterCommandHandlers("InstallSampleDatabase", "SqlUnitTest", InstallSampleDatabase_Invoke, null);
      RegisterCommandHandlers("ManageTests", "SqlUnitTest", ManageTests_Invoke, null);
      RegisterCommandHandlers("AddTest", "SqlUnitTest", AddTest_Invoke, null);
      RegisterCommandHandlers("RunTest", "SqlUnitTest", RunTest_Invoke, null);
      RegisterCommandHandlers("RunAllTests", "SqlUnitTest", RunAll_Invoke, RunAll_Update);
      RegisterCommandHandlers("RunTestClass", "SqlUnitTest", RunTestClass_Invoke, null);
    }

    private void InstallSampleDatabase_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      // The check runs only when ProductInfo implements ILaysenseInfo; otherwise the wizard opens
      // without it.
      ILaysenseInfo laysenseInfo = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
      if (laysenseInfo != null)
        laysenseInfo.ValidateLaysense(0);

      Wizard wizard = new InstallSampleDatabaseWizard();
      wizard.Execute();
    }

    /// <summary>
    /// Being async void, this is not awaited, so Uninstall_Invoke reports OK before the uninstall
    /// completes.
    /// </summary>
    private async void UninstallFramework(IDatabase database)
    {
      await TestUtils.UninstallFramework(database.ConnectionSupport, database.Name);
    }

    #region ICommandTarget Members

    public CommandStatus InvokeCommand(ICommand command, object instance)
    {
      return commandTargetHelper.InvokeCommand(command, instance);
    }

    public CommandStatus UpdateCommand(Devart.Shell.ICommand command, object instance)
    {
      return commandTargetHelper.UpdateCommand(command, instance);
    }

    public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
    {
      commandTargetHelper.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
    }

    #endregion

    private void Uninstall_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      IDatabase database = instance as IDatabase;
      if (database != null)
      {
        UninstallFramework(database);
      }

      status = CommandStatus.OK;
    }

    private void Install_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      IDatabase database = instance as IDatabase;
      // With no database selected the wizard still opens, given a null connection and name.
      if (database != null)
      {
        Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.InstallTestFrameworkWizard.Execute(database.ConnectionSupport, database.Name);
      }
      else
      {
        Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.InstallTestFrameworkWizard.Execute(null, null);
      }

      status = CommandStatus.OK;
    }

    private void ManageTests_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      // If the test manager window is not found nothing happens, and status is left unchanged.
      IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.TestManager);
      if (window != null)
      {
        window.SelectedObject = instance;
        window.Activate();
      }
    }

    private void AddTest_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      IDatabase database = instance as IDatabase;

      string schemaName = null;
      if (database == null)
      {
        // Walks up through ParentNode, taking the name of any Schema it passes and stopping at the
        // first Database. Example: a table in schema dbo of database Db1 gives schemaName dbo and
        // Db1's connection.
        for (INode node = instance as INode; node != null && database == null; node = node.ParentNode)
        {
          IDbObject dbObject = node.NodeObject as IDbObject;
          if (dbObject != null)
          {
            if (dbObject.ObjectType == "Schema")
            {
              schemaName = dbObject.Name;
            }
            else if (dbObject.ObjectType == "Database")
            {
              database = dbObject as IDatabase;
            }
          }
        }
      }

      string databaseName = null;
      IDataConnectionSupport connectionSupport = null;
      if (database != null)
      {
        databaseName = database.Name;
        connectionSupport = database.ConnectionSupport;
      }
      // Any of the three arguments can be null if no database or schema was found.
      Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.AddNewTestWizard.Execute(connectionSupport, databaseName, schemaName);
    }

    private void RunAll_Update(ICommand command, ref CommandStatus status, object instance)
    {
      // Keeps Run All Tests enabled and visible whatever the instance.
      command.Enabled = command.Visible = true;
    }

    private void RunAll_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      IDatabase database = instance as IDatabase;
      if (database == null)
      {
        INode node = instance as INode;
        if (node != null)
        {
          // Climbs to the root node, and only the root's object is checked for a database, unlike
          // AddTest, which stops at the first Database ancestor.
          while (node.ParentNode != null)
          {
            node = node.ParentNode;
          }

          IDatabase nodeDatabase = node.NodeObject as IDatabase;
          if (nodeDatabase != null)
          {
            database = nodeDatabase;
          }
        }
      }
      // Nothing runs if neither the instance nor the root node is a database.
      if (database != null)
      {
        TestUtils.RunAllTests(database.ConnectionSupport, database.Name);
      }
    }

    private void RunTest_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      IDbProcedure test = (IDbProcedure) instance;
      var nameConverter = Devart.Shell.ServiceManager.GetContainer(Devart.Shell.Constants.SqlProviderId).Resolve<ISchemaObjectNameConverter>();
      ServerLocation location = new ServerLocation(test.ConnectionSupport.ConnectionString, test.ConnectionSupport);
      // The procedure is rebuilt as a one-element model array. Its parent chain is schema, then
      // database, with the database name taken from test.Owner, and all levels share one
      // ServerLocation.
      IDbObjectModel[] testModels = new IDbObjectModel[] { new SqlProcedureModel(new ObjectModelName(nameConverter), location) { 
        Name = test.Name, 
        Parent = new DbObjectReference() {
          Type = DbObjectType.Schema,
          Name = test.SchemaName,
          Location = location,
          Parent = new DbObjectReference() {
            Type = DbObjectType.Database,
            Name = test.Owner,
            Location = location
          }
        }
      } };
      testExecutorService.Start(testModels);
    }

    private void RunTestClass_Invoke(ICommand command, ref CommandStatus status, object instance)
    {
      IDbObject testClass = instance as IDbObject;
      if (testClass != null)
      {
        // Passes the object's Owner and Name after its connection, matching RunTest_Invoke, which
        // also uses Owner at the database level.
        TestUtils.RunTestClass(testClass.ConnectionSupport, testClass.Owner, testClass.Name);
      }
    }

    /// <summary>
    /// Closes the test manager and test results windows as the IDE closes; cancel is never set.
    /// </summary>
    private void Shell_IdeClosing(ref bool cancel)
    {
      IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.TestManager);
      if (window != null)
        window.Close();

      window = ServiceManager.Windows.FindToolWindow(ToolWindows.TestResults);
      if (window != null)
        window.Close();
    }
    #endregion

    #region IModule Members

    public void Attach()
    {
      RegisterCommandHandlers();

      testExecutorService = new TestExecutorService();
      testRepository = new TestRepository();
      // The closing hook is attached for one IDE type only, so in other hosts this module does not
      // close its tool windows.
      if (ServiceManager.Shell.IdeType == IdeType.Devart)
        ServiceManager.Shell.IdeClosing += Shell_IdeClosing;
    }

    public void Detach()
    {
      testRepository.Dispose();
    }

    /// <summary>
    /// Returns a new control for each of the two known window GUIDs and null for any other.
    /// </summary>
    public IToolWindowControl CreateToolWindowControl(Guid windowId)
    {
      if (windowId == ToolWindows.TestManager)
      {
        return new TestManagerControl();
      }
      if (windowId == ToolWindows.TestResults)
      {
        return new TestResultsControl();
      }
      return null;
    }

    public object GetService(Guid serviceId)
    {
      // Matches against the GUIDs of the service interface types; unknown ids get null.
      if (serviceId == typeof(ITestExecutorService).GUID)
        return testExecutorService;

      if (serviceId == typeof(ITestRepository).GUID)
        return testRepository;

      return null;
    }

    public void SetupUI()
    {
      UiRegistrar.Register(this.GetType().GUID);
    }

    public string ShortcutContext
    {
      get { return commandTargetHelper.ShortcutContext; }
    }

    #endregion
  }
}
