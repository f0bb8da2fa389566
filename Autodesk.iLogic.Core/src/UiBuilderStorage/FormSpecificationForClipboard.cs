namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    using System;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Autodesk.iLogic.UiBuilderCore.Storage;

    /// <summary>
    /// A form copied from a launcher to the clipboard: the form's specification and its launcher button, as JSON text
    /// with a marker ("iLogicFormClipboard") by which a paste knows it.
    /// </summary>
    public class FormSpecificationForClipboard
    {
        private const string Marker = "iLogicFormClipboard";

        public FormSpecificationForClipboard(UiStorage storage, FormButtonControlSpec formButtonSpec)
        {
            FormButtonSpec = formButtonSpec;
            FormSpecification = storage.LoadFormSpecification(formButtonSpec.Name);
        }

        private FormSpecificationForClipboard(FormSpecification formSpecification, FormButtonControlSpec formButtonSpec)
        {
            FormSpecification = formSpecification;
            FormButtonSpec = formButtonSpec;
        }

        public FormSpecification FormSpecification { get; }
        public FormButtonControlSpec FormButtonSpec { get; }

        public string ToJsonString() => Newtonsoft.Json.JsonConvert.SerializeObject(new Payload
        {
            Kind = Marker,
            Form = UiFileStorage.ToXml(FormSpecification),
            Button = ButtonToXml(FormButtonSpec),
        });

        public static bool ClipboardJsonHasFormPayload(string text) => Read(text) != null;

        /// <summary>The copied form of the text, or null when the text is no copied form.</summary>
        public static FormSpecificationForClipboard TryDeserializeFromJson(string text)
        {
            Payload payload = Read(text);
            return payload == null ? null : new FormSpecificationForClipboard(UiFileStorage.FromXml(payload.Form), ButtonFromXml(payload.Button));
        }

        /// <summary>The pasted form keeps no state or customization of its own: the stored copy is what it is.</summary>
        public void SaveStateAndCustomization(UiStorage storage, FormSpecification spec) => storage.ResetStateAndCustomization(spec);

        private static Payload Read(string text)
        {
            try
            {
                var payload = Newtonsoft.Json.JsonConvert.DeserializeObject<Payload>(text ?? "");
                return payload?.Kind == Marker && payload.Form != null && payload.Button != null ? payload : null;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        private static readonly System.Xml.Serialization.XmlSerializer ButtonSerializer = new System.Xml.Serialization.XmlSerializer(typeof(FormButtonControlSpec));

        private static string ButtonToXml(FormButtonControlSpec button)
        {
            using (var writer = new System.IO.StringWriter())
            {
                ButtonSerializer.Serialize(writer, button);
                return writer.ToString();
            }
        }

        private static FormButtonControlSpec ButtonFromXml(string xml)
        {
            using (var reader = new System.IO.StringReader(xml))
                return (FormButtonControlSpec)ButtonSerializer.Deserialize(reader);
        }

        private class Payload
        {
            public string Kind { get; set; }
            public string Form { get; set; }
            public string Button { get; set; }
        }
    }
}
