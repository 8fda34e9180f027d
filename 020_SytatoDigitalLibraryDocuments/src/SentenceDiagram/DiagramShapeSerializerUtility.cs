/*
 * Extension methods on XmlWriter and XmlReader that store diagram shape values as attributes and
 * small child elements, and read them back. Each required write forwards to the optional overload
 * for the same type by widening the value to a nullable, so both share one formatting path, and
 * the optional overloads write nothing for null. Numbers, booleans and GUIDs go through XmlConvert
 * on both sides, so the text does not depend on the current culture. Points, colors and fonts are
 * written as an element with named components, and the readers take those components from the
 * attributes of the reader's current element. Snapshots write and read their own content through
 * Save and Load.
 */
using System;
using System.Windows;
using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    static class DiagramShapeSerializerUtility
    {
        /// <summary>
        /// The int converts to int? when passed, and that value is never null, so the attribute is
        /// always written; the bool, double and Guid overloads work the same way.
        /// </summary>
        public static void WriteAttribute(this XmlWriter writer, string strName, int nValue)
        {
            WriteOptionalAttribute(writer, strName, nValue);
        }

        public static void WriteAttribute(this XmlWriter writer, string strName, double fValue)
        {
            WriteOptionalAttribute(writer, strName, fValue);
        }

        public static void WriteAttribute(this XmlWriter writer, string strName, bool bValue)
        {
            WriteOptionalAttribute(writer, strName, bValue);
        }

        public static void WriteAttribute(this XmlWriter writer, string strName, Guid guid)
        {
            WriteOptionalAttribute(writer, strName, guid);
        }

        /// <summary>
        /// T converts to T? in the same way, so an enum value is always written.
        /// </summary>
        public static void WriteAttributeEnum<T>(this XmlWriter writer, string strName, T t) where T : struct
        {
            WriteOptionalAttributeEnum<T>(writer, strName, t);
        }

        /// <summary>
        /// A null string writes no attribute, but an empty string is still written.
        /// </summary>
        public static void WriteOptionalAttribute(this XmlWriter writer, string strName, string strValue)
        {
            if (strValue != null)
            {
                writer.WriteAttribute(strName, strValue);
            }
        }

        public static void WriteOptionalAttribute(this XmlWriter writer, string strName, int? nValue)
        {
            if (nValue != null)
            {
                writer.WriteAttribute(strName, XmlConvert.ToString(nValue.Value));
            }
        }

        public static void WriteOptionalAttribute(this XmlWriter writer, string strName, double? fValue)
        {
            if (fValue != null)
            {
                // XmlConvert writes the double in an invariant, round-trippable form, so
                // ReadAttributeDouble returns the same value.
                writer.WriteAttribute(strName, XmlConvert.ToString(fValue.Value));
            }
        }

        public static void WriteOptionalAttribute(this XmlWriter writer, string strName, bool? bValue)
        {
            if (bValue != null)
            {
                writer.WriteAttribute(strName, XmlConvert.ToString(bValue.Value));
            }
        }

        public static void WriteOptionalAttribute(this XmlWriter writer, string strName, Guid? guid)
        {
            if (guid != null)
            {
                writer.WriteAttribute(strName, XmlConvert.ToString(guid.Value));
            }
        }

        /// <summary>
        /// The text is T's ToString(), which for a defined enum value is its member name.
        /// </summary>
        public static void WriteOptionalAttributeEnum<T>(this XmlWriter writer, string strName, T? t) where T : struct
        {
            if (t != null)
            {
                writer.WriteAttribute(strName, t.Value.ToString());
            }
        }

        /// <summary>
        /// The X and Y pairs are what ReadElementPoint later reads back as attributes of the
        /// current element.
        /// </summary>
        public static void WriteElement(this XmlWriter writer, string strName, Point pt)
        {
            writer.WriteElement(strName,
                "X", XmlConvert.ToString(pt.X),
                "Y", XmlConvert.ToString(pt.Y));
        }

        /// <summary>
        /// Snapshots are references, so a null snapshot reaches the optional overload and nothing
        /// is written, even through this required-looking name.
        /// </summary>
        public static void WriteElement(this XmlWriter writer, string strName, AttachmentPointSnapshot snapshot)
        {
            WriteOptionalElement(writer, strName, snapshot);
        }

        public static void WriteElement(this XmlWriter writer, string strName, ResizePointSnapshot snapshot)
        {
            WriteOptionalElement(writer, strName, snapshot);
        }

        public static void WriteOptionalElement(this XmlWriter writer, string strName, Color32? color)
        {
            if (color != null)
            {
                writer.WriteElement(strName,
                    "A", XmlConvert.ToString(color.Value.A),
                    "R", XmlConvert.ToString(color.Value.R),
                    "G", XmlConvert.ToString(color.Value.G),
                    "B", XmlConvert.ToString(color.Value.B));
            }
        }

        public static void WriteOptionalElement(this XmlWriter writer, string strName, FontFamilyInfo info)
        {
            if (info != null)
            {
                writer.WriteElement(strName,
                    "BaseUri", info.BaseUri,
                    "Name", info.Name);
            }
        }

        public static void WriteOptionalElement(this XmlWriter writer, string strName, AttachmentPointSnapshot snapshot)
        {
            if (snapshot != null)
            {
                // Save writes through the same writer while the scope from WriteScopedElement is
                // still alive. The using block disposes that scope after Save returns, and also if
                // Save throws.
                using (var elementScope = writer.WriteScopedElement(strName))
                {
                    snapshot.Save(writer);
                }
            }
        }

        public static void WriteOptionalElement(this XmlWriter writer, string strName, ResizePointSnapshot snapshot)
        {
            if (snapshot != null)
            {
                using (var elementScope = writer.WriteScopedElement(strName))
                {
                    snapshot.Save(writer);
                }
            }
        }

        /// <summary>
        /// A missing attribute reaches XmlConvert as null, and malformed text is passed to it too;
        /// both make the conversion throw instead of giving a default.
        /// </summary>
        public static int ReadAttributeInt32(this XmlReader reader, string strName)
        {
            return XmlConvert.ToInt32(reader.GetAttribute(strName));
        }

        public static double ReadAttributeDouble(this XmlReader reader, string strName)
        {
            return XmlConvert.ToDouble(reader.GetAttribute(strName));
        }

        public static bool ReadAttributeBoolean(this XmlReader reader, string strName)
        {
            return XmlConvert.ToBoolean(reader.GetAttribute(strName));
        }

        public static Guid ReadAttributeGuid(this XmlReader reader, string strName)
        {
            return XmlConvert.ToGuid(reader.GetAttribute(strName));
        }

        /// <summary>
        /// Parsing is left to EnumUtility, so it accepts whatever text that parser accepts.
        /// </summary>
        public static T ReadAttributeEnum<T>(this XmlReader reader, string strName) where T : struct
        {
            return EnumUtility.Parse<T>(reader.GetAttribute(strName));
        }

        public static int? ReadOptionalAttributeInt32(this XmlReader reader, string strName)
        {
            return reader.ReadOptionalAttributeNullable<int>(strName, XmlConvert.ToInt32);
        }

        public static double? ReadOptionalAttributeDouble(this XmlReader reader, string strName)
        {
            return reader.ReadOptionalAttributeNullable<double>(strName, XmlConvert.ToDouble);
        }

        public static bool? ReadOptionalAttributeBoolean(this XmlReader reader, string strName)
        {
            return reader.ReadOptionalAttributeNullable<bool>(strName, XmlConvert.ToBoolean);
        }

        public static T? ReadOptionalAttributeEnum<T>(this XmlReader reader, string strName) where T : struct
        {
            return reader.ReadOptionalAttributeNullable<T>(strName, EnumUtility.Parse<T>);
        }

        /// <summary>
        /// An absent attribute (GetAttribute returns null) gives null without calling the
        /// converter. A present but empty or malformed value still goes to the converter, so the
        /// XmlConvert-based callers throw on it. For example, Width="12" gives 12, no Width gives
        /// null, and Width="" throws.
        /// </summary>
        static T? ReadOptionalAttributeNullable<T>(this XmlReader reader, string strName, Func<string, T> fnIfNotNull) where T : struct
        {
            var strValue = reader.GetAttribute(strName);

            if ( strValue != null )
            {
                return fnIfNotNull(strValue);
            }

            return null;
        }

        /// <summary>
        /// Both coordinates are required; a missing X or Y throws during conversion.
        /// </summary>
        public static Point ReadElementPoint(this XmlReader reader)
        {
            return new Point(
                XmlConvert.ToDouble(reader.GetAttribute("X")),
                XmlConvert.ToDouble(reader.GetAttribute("Y")));
        }
        
        public static Color32 ReadElementColor(this XmlReader reader)
        {
            return Color32.FromArgb(
                XmlConvert.ToInt32(reader.GetAttribute("A")),
                XmlConvert.ToInt32(reader.GetAttribute("R")),
                XmlConvert.ToInt32(reader.GetAttribute("G")),
                XmlConvert.ToInt32(reader.GetAttribute("B")));
        }

        /// <summary>
        /// GetAttribute gives null for a missing component, and that null is passed to the
        /// constructor without being checked.
        /// </summary>
        public static FontFamilyInfo ReadElementFont(this XmlReader reader)
        {
            return new FontFamilyInfo(
                reader.GetAttribute("BaseUri"),
                reader.GetAttribute("Name"));
        }

        public static AttachmentPointSnapshot ReadElementAttachmentPointSnapshot(this XmlReader reader)
        {
            // Scans the child nodes and stops at the first child whose local name matches the
            // snapshot's XmlName. Returning from inside the foreach disposes the enumerator, and
            // if no child matches the method returns null.
            foreach (XmlReader childSubReader in reader.ReadChildNodes())
            {
                if (childSubReader.LocalName == AttachmentPointSnapshot.XmlName)
                {
                    var apData = new AttachmentPointSnapshot();

                    apData.Load(reader);

                    return apData;
                }
            }

            return null;
        }

        public static ResizePointSnapshot ReadElementResizePointSnapshot(this XmlReader reader)
        {
            foreach (XmlReader childSubReader in reader.ReadChildNodes())
            {
                if (childSubReader.LocalName == ResizePointSnapshot.XmlName)
                {
                    var apData = new ResizePointSnapshot();

                    apData.Load(reader);

                    return apData;
                }
            }

            return null;
        }
    }
}
