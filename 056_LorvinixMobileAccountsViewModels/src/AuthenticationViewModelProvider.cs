/*
 * Shows an optional follow-up view model after sign-in or registration through the MvvmCross view
 * dispatcher, and returns whether one was shown. The constructor checks both types against
 * IMvxViewModel, so a bad type fails at construction rather than at navigation. Registration falls
 * back to the post-sign-in type when no post-register type was given.
 */
using System;
using System.Reflection;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Core.Views;

namespace Lorvinix.Mobile.Accounts.ViewModels
{
    public sealed class AuthenticationViewModelProvider : AuthenticationViewModelProviderBase
    {
        private readonly Type m_postSignInViewModel;
        private readonly Type m_postRegisterViewModel;

        public AuthenticationViewModelProvider(Type postSignInViewModel = null,
                                               Type postRegisterViewModel = null)
        {
            // Null is allowed and means no follow-up screen. A non-null type that does not
            // implement IMvxViewModel throws ArgumentException.
            if (postSignInViewModel != null && !typeof(IMvxViewModel).GetTypeInfo().IsAssignableFrom(postSignInViewModel.GetTypeInfo()))
            {
                throw new ArgumentException("Invalid view model", "postSignInViewModel");
            }
            if (postRegisterViewModel != null && !typeof(IMvxViewModel).GetTypeInfo().IsAssignableFrom(postRegisterViewModel.GetTypeInfo()))
            {
                throw new ArgumentException("Invalid view model", "postRegisterViewModel");
            }

            m_postSignInViewModel = postSignInViewModel;
            m_postRegisterViewModel = postRegisterViewModel;
        }

        public override bool ShowPostSignInViewModel()
        {
            if (m_postSignInViewModel != null)
            {
                Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(m_postSignInViewModel, null, null, null));
                return true;
            }

            return false;
        }

        public override bool ShowPostRegisterViewModel()
        {
            // Example: built with only a sign-in type, this shows that type and returns true.
            // Built with neither type, it shows nothing and returns false.
            var viewModelType = m_postRegisterViewModel ?? m_postSignInViewModel;
            if (viewModelType != null)
            {
                Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(viewModelType, null, null, null));
            }

            return viewModelType != null;
        }
    }
}
