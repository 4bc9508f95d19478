using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using TormeVo.WpfApp.Models;

namespace TormeVo.WpfApp.LabelClasses
{
    /// <summary>
    /// Base class for label documents: a derived class sets LabelType and the labels per page,
    /// then loads the type's page layout. The document prints labels on A4 pages, filled across,
    /// then down, then onto the next page.
    /// </summary>
    public abstract class _LabelDocumentBase
    {
        public const double PageWidthCm = 21;
        public const double PageHeightCm = 29.7;

        public LabelType LabelType { get; set; }
        public int NumberOfColumns { get; set; }
        public int NumberOfRows { get; set; }

        public double TopMarginCm { get; set; }
        public double LeftMarginCm { get; set; }
        public double BlockWidthCm { get; set; }
        public double BlockHeightCm { get; set; }
        public double VeritcalSpacingCm { get; set; }
        public double HorizontalSpacingCm { get; set; }
        public double VerticalDrift { get; set; }

        public string FontName { get; set; }
        public float FontSize { get; set; }
        public System.Drawing.FontStyle FontStyle { get; set; }

        /// <summary>
        /// In a segmented print each value stays within its own cell of the label.
        /// </summary>
        public bool IsSegmented { get; set; }

        public int LabelsPerPage
        {
            get { return NumberOfColumns * NumberOfRows; }
        }

        protected PageSetting GetDefaultPageSettings()
        {
            return PageSetting.GetDefault(LabelType);
        }

        public void LoadPageSettings(PageSetting settings)
        {
            TopMarginCm = settings.TopMarginCm;
            LeftMarginCm = settings.LeftMarginCm;
            BlockWidthCm = settings.BlockWidthCm;
            BlockHeightCm = settings.BlockHeightCm;
            VeritcalSpacingCm = settings.VeritcalSpacingCm;
            HorizontalSpacingCm = settings.HorizontalSpacingCm;
            VerticalDrift = settings.VerticalDrift;
        }

        /// <summary>
        /// The page of label labelIndex and its block's top left corner on that page, in cm.
        /// </summary>
        public void GetLabelPosition(int labelIndex, out int page, out double leftCm, out double topCm)
        {
            page = labelIndex / LabelsPerPage;
            int k = labelIndex % LabelsPerPage;
            int column = k % NumberOfColumns;
            int row = k / NumberOfColumns;

            leftCm = LeftMarginCm + column * (BlockWidthCm + HorizontalSpacingCm);
            topCm = TopMarginCm + row * (BlockHeightCm + VeritcalSpacingCm + VerticalDrift);
        }

        public static double CmToDip(double cm)
        {
            return cm * 96 / 2.54;
        }

        public FixedDocument CreateDocument(List<Label> labels)
        {
            var document = new FixedDocument();
            document.DocumentPaginator.PageSize = new Size(CmToDip(PageWidthCm), CmToDip(PageHeightCm));
            FixedPage fixedPage = null;

            for (int i = 0; i < labels.Count; i++)
            {
                int page;
                double leftCm, topCm;
                GetLabelPosition(i, out page, out leftCm, out topCm);

                if (page == document.Pages.Count)
                {
                    fixedPage = new FixedPage { Width = CmToDip(PageWidthCm), Height = CmToDip(PageHeightCm) };
                    document.Pages.Add(new PageContent { Child = fixedPage });
                }

                Grid block = CreateLabelBlock(labels[i]);
                FixedPage.SetLeft(block, CmToDip(leftCm));
                FixedPage.SetTop(block, CmToDip(topCm));
                fixedPage.Children.Add(block);
            }

            return document;
        }

        /// <summary>
        /// A grid of the label's Rows x Columns: value i goes to row i / Columns and column
        /// i % Columns, the left column left-aligned and the right one right-aligned. Unless the
        /// print is segmented, a left value may run across the whole block.
        /// </summary>
        private Grid CreateLabelBlock(Label label)
        {
            var block = new Grid { Width = CmToDip(BlockWidthCm), Height = CmToDip(BlockHeightCm) };
            for (int c = 0; c < label.Columns; c++) block.ColumnDefinitions.Add(new ColumnDefinition());
            for (int r = 0; r < label.Rows; r++) block.RowDefinitions.Add(new RowDefinition());

            for (int i = 0; i < label.Values.Count && i < label.Rows * label.Columns; i++)
            {
                int column = i % label.Columns;
                var text = new TextBlock
                {
                    Text = label.Values[i].Value ?? string.Empty,
                    FontFamily = new FontFamily(FontName),
                    FontSize = FontSize * 96 / 72,
                    FontWeight = (FontStyle & System.Drawing.FontStyle.Bold) != 0 ? FontWeights.Bold : FontWeights.Normal,
                    FontStyle = (FontStyle & System.Drawing.FontStyle.Italic) != 0 ? FontStyles.Italic : FontStyles.Normal,
                    HorizontalAlignment = column == 0 ? HorizontalAlignment.Left : HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Center,
                };
                var decorations = new TextDecorationCollection();
                if ((FontStyle & System.Drawing.FontStyle.Underline) != 0) decorations.Add(TextDecorations.Underline);
                if ((FontStyle & System.Drawing.FontStyle.Strikeout) != 0) decorations.Add(TextDecorations.Strikethrough);
                text.TextDecorations = decorations;

                Grid.SetRow(text, i / label.Columns);
                Grid.SetColumn(text, column);
                if (!IsSegmented && column == 0) Grid.SetColumnSpan(text, label.Columns);
                block.Children.Add(text);
            }

            return block;
        }
    }
}
