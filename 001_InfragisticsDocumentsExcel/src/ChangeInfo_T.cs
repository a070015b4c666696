using System;
using System.Diagnostics;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A <see cref="ChangeInfo"/> for a value of type <typeparamref name="TValue"/> owned by a context of
	/// type <typeparamref name="TContext"/>.
	/// </summary>
	internal sealed partial class ChangeInfo<TContext, TValue> : ChangeInfo
		where TContext : IChangeInfoContext
	{
		#region Member Variables

		private readonly Func<TContext, TValue> getter;
		private readonly Action<TContext, TValue> setter;
		private readonly Action<TContext, TValue> setterCore;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// The two trailing arguments are passed as null by every caller.
		/// </summary>
		internal ChangeInfo( string name,
			ExcelChangeAction changeAction,
			Func<TContext, TValue> getter,
			Action<TContext, TValue> setter,
			Action<TContext, TValue> setterCore = null,
			bool isUndoable = true,
			WorksheetPermissions permissionsRequired = WorksheetPermissions.None,
			bool isTransactional = false,
			object reserved1 = null,
			object reserved2 = null )
			: base( name )
		{
			this.getter = getter;
			this.setter = setter;
			this.setterCore = setterCore;
		}

		#endregion //Constructor

		#region Methods

		internal TValue GetValue( TContext context )
		{
			return this.getter( context );
		}

		/// <summary>
		/// Applies a value through the public setter, as an undo or redo does.
		/// </summary>
		internal void SetValue( TContext context, TValue value )
		{
			this.setter( context, value );
		}

		internal void SetValueCore( TContext context, TValue value )
		{
			Debug.Assert( this.setterCore != null, "UpdateProperty needs a core setter." );
			this.setterCore( context, value );
		}

		#endregion //Methods
	}
}
