/*
 * Holds two predicate declarations used when building trace filter text, each built either from
 * XML template data or from a SQL Server reader row. SourcePredicate writes itself as
 * package.name, with a "[module]." prefix when HasModule is set. ComparisonPredicate joins two
 * declarations, either in infix form when it has no package, or in call form
 * package.name(left,right).
 */
using System;
using System.Text;
using Devart;
using Devart.SytaTor.SqlServer.Trace.Filter;
using Devart.SytaTor.SqlServer.Trace.Template;

namespace TraceFilterSources
{
	[System.Diagnostics.DebuggerDisplay("{PackageName}.{Name}")]
	internal class SourcePredicate : IPredicateDeclaration
	{
		private string _moduleId;
		private string _packageName;
		private string _name;
		private Sources.ColumnInfo _target;
		private string _description;
		private bool _hasModule;

		/// <summary>
		/// Name and PackageName must be non-empty. HasModule is always set here, so a predicate
		/// built from XML always writes the module prefix, while Description stays null.
		/// </summary>
		internal SourcePredicate(XmlPredicateSource data)
		{
			Guard.ArgumentNotNull(data, "data");

			Guard.ArgumentNotNullOrEmpty(data.Name, "data.Name");
			Guard.ArgumentNotNullOrEmpty(data.PackageName, "data.PackageName");

			this.Name = data.Name;
			this.ModuleId = data.ModuleId;
			this.PackageName = data.PackageName;
			this.Target = new Sources.ColumnInfo(data.Type);

			this.HasModule = true;
		}

		/// <summary>
		/// ModuleId is read here, but HasModule keeps its default of false, so predicates loaded
		/// from the reader are written without the module prefix.
		/// </summary>
		internal SourcePredicate(Devart.Data.SqlServer.SqlDataReader reader)
		{
			this.ModuleId = reader.GetString("module_guid");
			this.PackageName = reader.GetString("package");
			this.Name = reader.GetString("name");
			this.Description = reader.GetString("description");

			this.Target = new Sources.ColumnInfo(reader);
		}

		public string ModuleId
		{
			get
			{
				return _moduleId;
			}
			private set
			{
				_moduleId = value;
			}
		}

		public string PackageName
		{
			get
			{
				return _packageName;
			}
			private set
			{
				_packageName = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			private set
			{
				_name = value;
			}
		}

		public Sources.ColumnInfo Target
		{
			get
			{
				return _target;
			}
			private set
			{
				_target = value;
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			private set
			{
				_description = value;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool HasModule
		{
			get
			{
				return _hasModule;
			}
			set
			{
				_hasModule = value;
			}
		}

		/// <summary>
		/// For example, ModuleId "m", PackageName "p" and Name "x" with HasModule set produce
		/// "[m].p.x"; without HasModule they produce "p.x".
		/// </summary>
		void IPredicateDeclaration.ToString(StringBuilder builder)
		{
			if (this.HasModule)
			{
				builder.Append('[').Append(this.ModuleId).Append(']').Append('.');
			}
			builder.Append(this.PackageName).Append('.').Append(this.Name);
		}
	}
}

namespace TraceFilterModels
{
	[System.Diagnostics.DebuggerDisplay("{PackageName}.{Name}")]
	internal class ComparisonPredicate
	{
		private string _moduleId;
		private string _packageName;
		private string _name;
		private Sources.ColumnInfo _target;
		private string _description;
		private bool _hasModule;

		/// <summary>
		/// Module and package are taken only when ModuleId is non-empty, which also sets HasModule.
		/// Otherwise PackageName stays null, and that selects the infix form in AppendComparison.
		/// Target is built only when a type is given.
		/// </summary>
		internal ComparisonPredicate(XmlPredicateComparator data)
		{
			Guard.ArgumentNotNull(data, "data");
			Guard.ArgumentNotNullOrEmpty(data.Name, "data.Name");

			this.Name = data.Name;
			if (!string.IsNullOrEmpty(data.ModuleId))
			{
				this.ModuleId = data.ModuleId;
				this.PackageName = data.PackageName;
				this.HasModule = true;
			}
			if (data.Type != null)
				this.Target = new Sources.ColumnInfo(data.Type);
		}

		/// <summary>
		/// As in SourcePredicate, HasModule stays false, so no module prefix is written for
		/// predicates loaded from the reader.
		/// </summary>
		internal ComparisonPredicate(Devart.Data.SqlServer.SqlDataReader reader)
		{
			this.ModuleId = reader.GetString("module_guid");
			this.PackageName = reader.GetString("package");
			this.Name = reader.GetString("name");
			this.Description = reader.GetString("description");
			this.Target = new Sources.ColumnInfo(reader);
		}

		/// <summary>
		/// Leaves PackageName null, so the predicate always renders in infix form.
		/// </summary>
		internal ComparisonPredicate(string name, string description)
		{
			this.Name = name;
			this.Description = description;
		}

		public string ModuleId
		{
			get { return this._moduleId; }
			private set { this._moduleId = value; }
		}

		public string PackageName
		{
			get { return this._packageName; }
			private set { this._packageName = value; }
		}

		public string Name
		{
			get { return this._name; }
			private set { this._name = value; }
		}

		public Sources.ColumnInfo Target
		{
			get { return this._target; }
			private set { this._target = value; }
		}

		public string Description
		{
			get { return this._description; }
			private set { this._description = value; }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal bool HasModule
		{
			get { return this._hasModule; }
			set { this._hasModule = value; }
		}

		/// <summary>
		/// When PackageName is null the output is infix: with Name "=", left "p.a" and right "p.b"
		/// it is "p.a = p.b". Otherwise it is call form: with PackageName "q" and Name "f" it is
		/// "q.f(p.a,p.b)", with no space after the comma and "[module]." in front when HasModule is
		/// set.
		/// </summary>
		internal void AppendComparison(StringBuilder builder, IPredicateDeclaration left, IPredicateDeclaration right)
		{
			if (this.PackageName == null)
			{
				left.ToString(builder);
				builder.Append(' ').Append(this.Name).Append(' ');
				right.ToString(builder);
			}
			else
			{
				if (this.HasModule)
					builder.Append('[').Append(this.ModuleId).Append(']').Append('.');
				builder.Append(this.PackageName).Append('.').Append(this.Name).Append('(');
				left.ToString(builder);
				builder.Append(',');
				right.ToString(builder);
				builder.Append(')');
			}
		}
	}
}
