using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// A change to a guide that can be done, undone and redone; a guide's container executes it
	/// (<see cref="IGuideSectionContainer.ExecuteUndoableOperation"/>) and keeps it for undo.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class UndoableOperation
	{
		/// <summary>Gets whether this operation can be undone.</summary>
		public abstract bool CanUndo { get; }

		/// <summary>Does (or redoes) the operation.</summary>
		public abstract void Do();

		/// <summary>Undoes the operation.</summary>
		public abstract void Undo();
	}

	/// <summary>
	/// An <see cref="UndoableOperation"/> made of two actions; without an undo action, the do action
	/// undoes itself (a toggle).
	/// </summary>
	[ObjectiveCVisible]
	public sealed class UndoableAction : UndoableOperation
	{
		public UndoableAction(Action fnDo)
			: this(fnDo, fnDo)
		{
		}

		public UndoableAction(Action fnDo, Action fnUndo)
		{
			if (fnDo == null)
				throw new ArgumentNullException("fnDo");
			m_fnDo = fnDo;
			m_fnUndo = fnUndo;
		}

		public override bool CanUndo
		{
			get { return m_fnUndo != null; }
		}

		public override void Do()
		{
			m_fnDo();
		}

		public override void Undo()
		{
			if (m_fnUndo == null)
				throw new InvalidOperationException("The operation cannot be undone.");
			m_fnUndo();
		}

		readonly Action m_fnDo;
		readonly Action m_fnUndo;
	}
}
