using ClosedXML.Excel;
using System.Data;
using System.IO;
using System.Linq;

namespace Garverio.Core.Helpers.Export
{
    /// <summary>
    /// Writes each table of a DataSet to its own worksheet in one workbook.
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Exports to excel.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="dataset">The dataset.</param>
        public static void ExportToExcel(MemoryStream output, DataSet dataset)
        {
            using (XLWorkbook wb = new XLWorkbook())
            {
                foreach (DataTable dt in dataset.Tables)
                {
                    //Add DataTable in worksheet  
                    var worksheet = wb.Worksheets.Add(dt, dt.TableName);

                    // Remove header custom filter on each column then the user can choose what kind of filter wants on each column.
                    worksheet.Tables.FirstOrDefault().ShowAutoFilter = false;
                }

                // The stream is left open and positioned at its end; callers must rewind it before
                // reading.
                wb.SaveAs(output);
            }
        }
    }
}
