/*
 * Walks a sermon document tree through overloads of UpdateGeneratedFields, filling in rendered
 * text on references, and provides the opposite step that nulls generated text on the result of
 * Clone. Filling goes document, content, info (tags, notes, description) and blocks (content
 * items, passage, clipping), ending at the reference overload. That overload renders text only
 * where none exists. Clearing followed by filling is therefore the way to force fresh text.
 */
using Lorvinix.SermonWriterApi.Client.Dtos;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
    public static partial class SermonDtoUtility
    {
        /// <summary>
        /// Leaf of the fill walk. For example, Text null and a parsable Raw gives rendered Text. A
        /// null Raw, or one that yields no reference, leaves Text null.
        /// </summary>
        public static void UpdateGeneratedFields(this SermonReferenceDto dto, SermonDocumentFieldServices services)
        {
            // A null Raw skips parsing, and a null result from TryLoadReference is treated the
            // same as having no reference.
            var reference = dto.Raw == null ? null : DataTypeUtility.TryLoadReference(dto.Raw);
            // Because of ??, an existing Text is never replaced, even if Raw has changed, and
            // calling this repeatedly renders at most once.
            dto.Text = dto.Text ?? (reference == null ? null : services.RenderReference(reference));
        }

        public static void UpdateGeneratedFields(this SermonBlockContentItemDto dto, SermonDocumentFieldServices services)
        {
            var reference = dto.Reference;
            if (reference == null) return;
            UpdateGeneratedFields(reference, services);
        }

        public static void UpdateGeneratedFields(this SermonPassageDto dto, SermonDocumentFieldServices services)
        {
            var reference = dto.Reference;
            // The empty branch only skips a missing reference so the resource below is still
            // processed; a return here would skip it.
            if (reference == null) { }
            else UpdateGeneratedFields(reference, services);
            var resource = dto.Resource;
            if (resource == null) return;
            UpdateGeneratedFields(resource, services);
        }

        public static void UpdateGeneratedFields(this SermonClippingDto dto, SermonDocumentFieldServices services)
        {
            var resource = dto.Resource;
            if (resource == null) return;
            UpdateGeneratedFields(resource, services);
        }

        public static void UpdateGeneratedFields(this SermonBlockDto dto, SermonDocumentFieldServices services)
        {
            // EmptyIfNull lets a null Content list act as an empty one, as with the other lists in
            // this walk.
            foreach (var v in dto.Content.EmptyIfNull())
                UpdateGeneratedFields(v, services);

            var passage = dto.Passage;
            if (passage == null) { }
            else UpdateGeneratedFields(passage, services);
            var clipping = dto.Clipping;
            if (clipping == null) return;
            UpdateGeneratedFields(clipping, services);
        }

        public static void UpdateGeneratedFields(this SermonTagsInfoDto dto, SermonDocumentFieldServices services)
        {
            foreach (var v in dto.ReferenceTags.EmptyIfNull())
                UpdateGeneratedFields(v, services);
            foreach (var v in dto.TopicTags.EmptyIfNull())
                UpdateGeneratedFields(v, services);
        }

        public static void UpdateGeneratedFields(this SermonInfoDto dto, SermonDocumentFieldServices services)
        {
            var tagsInfo = dto.TagsInfo;
            if (tagsInfo == null) { }
            else UpdateGeneratedFields(tagsInfo, services);

            foreach (var v in dto.Notes.EmptyIfNull())
                UpdateGeneratedFields(v, services);

            foreach (var v in dto.Description.EmptyIfNull())
                UpdateGeneratedFields(v, services);
        }

        public static void UpdateGeneratedFields(this SermonContentDto dto, SermonDocumentFieldServices services)
        {
            var info = dto.Info;
            if (info == null) { }
            else UpdateGeneratedFields(info, services);

            foreach (var v in dto.Blocks.EmptyIfNull())
                UpdateGeneratedFields(v, services);
        }

        /// <summary>
        /// Entry point of the fill walk; a document without Content is left as it is.
        /// </summary>
        public static void UpdateGeneratedFields(this SermonDocumentDto dto, SermonDocumentFieldServices services)
        {
            var content = dto.Content;
            if (content == null) return;
            UpdateGeneratedFields(content, services);
        }

        /// <summary>
        /// Only info tags and block fields are cleared; notes, description, block content items and
        /// passage resources keep their text.
        /// </summary>
        public static SermonDocumentDto CloneAndClearGeneratedFields(this SermonDocumentDto document)
        {
            var result = document.Clone();
            if (result.Content?.Info != null) ClearGeneratedFields(result.Content.Info);
            // The comparison with false holds only when Blocks is non-null and non-empty, since a
            // null chain yields null rather than false.
            if (result.Content?.Blocks?.IsNullOrEmpty() == false)
                foreach (var block in result.Content.Blocks)
                    ClearGeneratedFields(block);
            return result;
        }

        public static void ClearGeneratedFields(this SermonInfoDto dto)
        {
            // The parentheses make a missing TagsInfo produce null, which EmptyIfNull turns into
            // an empty sequence.
            foreach (var tag in (dto.TagsInfo?.ReferenceTags).EmptyIfNull())
                tag.Text = null;
            foreach (var tag in (dto.TagsInfo?.TopicTags).EmptyIfNull())
                tag.Text = null;
        }

        public static SermonInfoDto CloneAndClearGeneratedFields(this SermonInfoDto dto)
        {
            var result = dto.Clone();
            ClearGeneratedFields(result);
            return result;
        }

        /// <summary>
        /// EditablePassage and SlideText are cleared here although the fill walk never sets them.
        /// </summary>
        public static void ClearGeneratedFields(this SermonBlockDto dto)
        {
            if (dto.Passage?.Reference != null) dto.Passage.Reference.Text = null;
            if (dto.Clipping != null) dto.Clipping.SlideText = null;
            if (dto.EditablePassage?.Reference != null) dto.EditablePassage.Reference.Text = null;
        }

        /// <summary>
        /// Clears the clone only, so dto keeps its generated text.
        /// </summary>
        public static SermonBlockDto CloneAndClearGeneratedFields(this SermonBlockDto dto)
        {
            var result = dto.Clone();
            ClearGeneratedFields(result);
            return result;
        }
    }
}
