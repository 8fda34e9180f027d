// Stands in for MvvmCross.Binding.BindingContext (4.x): the binding-context owner and the fluent binding set the
// views build (CreateBindingSet is in MvvmCross.Droid). There is no
// binding engine here: Apply records nothing and binds nothing.
using System;
using System.Linq.Expressions;

namespace MvvmCross.Binding.BindingContext
{
	public interface IMvxBindingContextOwner
	{
		object DataContext { get; }
	}

	public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
	{
		readonly TOwningTarget m_owner;

		public MvxFluentBindingDescriptionSet (TOwningTarget owner) { m_owner = owner; }

		public MvxFluentBindingDescription<TOwningTarget, TSource> Bind () => new MvxFluentBindingDescription<TOwningTarget, TSource> (m_owner);
		public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget> (TChildTarget childTarget) where TChildTarget : class
			=> new MvxFluentBindingDescription<TChildTarget, TSource> (childTarget);
		public void Apply () { }
	}

	public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
	{
		public MvxFluentBindingDescription (TTarget target) { Target = target; }
		public TTarget Target { get; }
		public MvxFluentBindingDescription<TTarget, TSource> For (Expression<Func<TTarget, object>> targetPropertyPath) => this;
		public MvxFluentBindingDescription<TTarget, TSource> To (Expression<Func<TSource, object>> sourcePropertyPath) => this;
	}
}
