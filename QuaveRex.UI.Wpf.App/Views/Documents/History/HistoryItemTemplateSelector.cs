/*
 * Chooses a DataTemplate for a DocumentModel by its DocumentType. It uses a list of
 * type-to-template pairs and a fallback template, both stored as inherited attached properties
 * read from the item's container. SelectTemplate takes the first pair whose DocumentType matches;
 * otherwise it uses DefaultDataTemplate, and failing that the base selector. Items that are not a
 * DocumentModel, or containers that are not a UIElement, go straight to the base selector.
 */
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuaveRex.UI.Wpf.App.Views.Documents.History
{
    /// <summary>
    /// One entry in the lookup list. It derives from DependencyObject so that both values are
    /// dependency properties and can be set from markup.
    /// </summary>
    public class HistoryItemTemplate : DependencyObject
    {
        public DocumentType DocumentType
        {
            get => (DocumentType)GetValue(DocumentTypeProperty);
            set => SetValue(DocumentTypeProperty, value);
        }

        public DataTemplate DataTemplate
        {
            get => (DataTemplate)GetValue(DataTemplateProperty);
            set => SetValue(DataTemplateProperty, value);
        }

        private static readonly DependencyProperty DocumentTypeProperty =
            DependencyProperty.Register("DocumentType", typeof(DocumentType), typeof(HistoryItemTemplate));

        private static readonly DependencyProperty DataTemplateProperty =
            DependencyProperty.Register("DataTemplate", typeof(DataTemplate), typeof(HistoryItemTemplate));
    }


    public class HistoryItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Inherits lets a value set on an ancestor reach every item container below it, which is
        /// where SelectTemplate reads it. The default List is created once in the metadata and
        /// shared by every element that has no value of its own.
        /// </summary>
        private static readonly DependencyProperty TemplatesProperty = DependencyProperty.RegisterAttached(
            "Templates", typeof(List<HistoryItemTemplate>), typeof(HistoryItemTemplateSelector),
            new FrameworkPropertyMetadata(new List<HistoryItemTemplate>(),FrameworkPropertyMetadataOptions.Inherits));
        
        private static readonly DependencyProperty DefaultDataTemplateProperty = DependencyProperty.RegisterAttached(
            "DefaultDataTemplate", typeof(DataTemplate), typeof(HistoryItemTemplateSelector),
            new FrameworkPropertyMetadata(default(DataTemplate), FrameworkPropertyMetadataOptions.Inherits));

        public static List<HistoryItemTemplate> GetTemplates(UIElement element)
        {
            return (List<HistoryItemTemplate>)element.GetValue(TemplatesProperty); 
        }
        
        public static void SetTemplates(UIElement element, List<HistoryItemTemplate> templates)
        {
            element.SetValue(TemplatesProperty, templates);
        }

        public static DataTemplate GetDefaultDataTemplate(UIElement element)
        {
            return (DataTemplate) element.GetValue(DefaultDataTemplateProperty);
        }
        
        public static void SetDefaultDataTemplate(UIElement element, DataTemplate dataTemplate)
        {
            element.SetValue(DefaultDataTemplateProperty, dataTemplate);
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
           var documentHistoryItem = item as DocumentModel;
            var containerElement = container as UIElement;

            if (documentHistoryItem == null || containerElement == null)
            {
                return base.SelectTemplate(item, container);
            }

            // FirstOrDefault means that when two entries share a DocumentType, the earlier one in
            // the list wins.
            var dataTemplate = GetTemplates(containerElement).FirstOrDefault(template =>
                    template.DocumentType == documentHistoryItem.DocumentType);

            if (dataTemplate != null)
            {
                return dataTemplate.DataTemplate;
            }

            return SelectDefaultTemplate(item, containerElement);
        }

        private DataTemplate SelectDefaultTemplate(object item, UIElement element)
        {
            return GetDefaultDataTemplate(element) ?? base.SelectTemplate(item, element);
        }
    }
}
