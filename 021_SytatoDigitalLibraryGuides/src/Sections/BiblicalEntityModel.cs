using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// A person, place or thing a biblical section shows: the entity, its media and the references it is found at are
	/// known when the section finds it; its information arrives when it is loaded, after which the model is locked.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class BiblicalEntityModel : NotifyPropertyChangedDispatcherBase
	{
		public static readonly string InfoProperty = ExpressionUtility.GetPropertyName((BiblicalEntityModel x) => x.Info);
		public static readonly string IsLoadedProperty = ExpressionUtility.GetPropertyName((BiblicalEntityModel x) => x.IsLoaded);

		public BiblicalEntityModel(BiblicalEntity entity, ReadOnlyCollection<BiblicalEntityMediaItemModel> media, ReadOnlyCollection<DataTypeReference> dataTypeReferences)
		{
			m_entity = entity;
			m_media = media;
			m_dataTypeReferences = dataTypeReferences;
		}

		/// <summary>Gets the entity.</summary>
		public BiblicalEntity Entity
		{
			get { return m_entity; }
		}

		/// <summary>Gets the media of the entity.</summary>
		public ReadOnlyCollection<BiblicalEntityMediaItemModel> Media
		{
			get { return m_media; }
		}

		/// <summary>Gets the references at which the entity is found.</summary>
		public ReadOnlyCollection<DataTypeReference> DataTypeReferences
		{
			get { return m_dataTypeReferences; }
		}

		/// <summary>Gets the information on the entity, or null until it is loaded.</summary>
		public ReadOnlyCollection<RichTextElement> Info
		{
			get
			{
				VerifyAccess();
				return m_info;
			}
		}

		/// <summary>Gets whether the entity has been loaded.</summary>
		public bool IsLoaded
		{
			get
			{
				VerifyAccess();
				return m_bIsLoaded;
			}
		}

		/// <summary>Gets whether the model is locked (loaded: nothing more is set on it).</summary>
		public bool Locked
		{
			get { return IsLoaded; }
		}

		/// <summary>Sets the information on the entity.</summary>
		public void SetInfo(ReadOnlyCollection<RichTextElement> info)
		{
			VerifyAccess();
			SetPropertyField(InfoProperty, info, ref m_info);
		}

		/// <summary>Marks the entity as loaded.</summary>
		public void SetLoaded()
		{
			VerifyAccess();
			SetPropertyField(IsLoadedProperty, true, ref m_bIsLoaded);
		}

		readonly BiblicalEntity m_entity;
		readonly ReadOnlyCollection<BiblicalEntityMediaItemModel> m_media;
		readonly ReadOnlyCollection<DataTypeReference> m_dataTypeReferences;
		ReadOnlyCollection<RichTextElement> m_info;
		bool m_bIsLoaded;
	}
}
