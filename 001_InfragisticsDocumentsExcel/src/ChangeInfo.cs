using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Describes one tracked property or operation of an object model type. Setters route their changes
	/// through it so that the field is written once, an equal field value changes nothing and property
	/// change notifications carry the tracked name.
	/// </summary>
	internal abstract partial class ChangeInfo
	{
		#region Member Variables

		private readonly string name;

		#endregion //Member Variables

		#region Constructor

		protected ChangeInfo( string name )
		{
			this.name = name;
		}

		#endregion //Constructor

		#region Properties

		internal string Name
		{
			get { return this.name; }
		}

		#endregion //Properties

		#region Methods

		#region OnChangeProcessed

		/// <summary>
		/// Called once a change has been applied: records it and, when the context raises property
		/// change notifications, raises one with this change's name.
		/// </summary>
		internal void OnChangeProcessed<TContext, TValue>( TContext context, TValue oldValue, TValue newValue )
			where TContext : IChangeInfoContext
		{
			( (ChangeInfo<TContext, TValue>)this ).OnChange( context, oldValue, newValue );

			IRaisePropChangeEvent raiser = context as IRaisePropChangeEvent;
			if ( raiser != null )
				raiser.RaisePropertyChanged( this.name );
		}

		#endregion //OnChangeProcessed

		#region UpdateField

		/// <summary>
		/// Writes the new value into the field itself (never through the registered setter, which
		/// would call back into the public property). An equal value changes nothing.
		/// </summary>
		internal void UpdateField<TContext, TValue>( TContext context, ref TValue field, TValue newValue )
			where TContext : IChangeInfoContext
		{
			TValue oldValue = field;
			if ( EqualityComparer<TValue>.Default.Equals( oldValue, newValue ) )
				return;

			object changeContext = this.OnBeforeChange( context.Workbook, context.Worksheet, this.name );

			field = newValue;

			this.OnChangeProcessed( context, oldValue, newValue );

			if ( changeContext != null )
				this.OnAfterChange( context.Workbook, changeContext );
		}

		#endregion //UpdateField

		#region UpdateProperty

		/// <summary>
		/// Applies the new value through the core setter (never the public setter, which would call
		/// back into this method). An equal value reaches the core setter too: a hyperlink's source
		/// setters pass one to switch between an address and a cell or region source.
		/// </summary>
		internal void UpdateProperty<TContext, TValue>( TContext context, TValue newValue )
			where TContext : IChangeInfoContext
		{
			ChangeInfo<TContext, TValue> changeInfo = (ChangeInfo<TContext, TValue>)this;

			TValue oldValue = changeInfo.GetValue( context );

			object changeContext = this.OnBeforeChange( context.Workbook, context.Worksheet, this.name );

			changeInfo.SetValueCore( context, newValue );

			this.OnChangeProcessed( context, oldValue, newValue );

			if ( changeContext != null )
				this.OnAfterChange( context.Workbook, changeContext );
		}

		#endregion //UpdateProperty

		#endregion //Methods
	}
}
