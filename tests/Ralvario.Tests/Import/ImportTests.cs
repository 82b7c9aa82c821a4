/*
 * Builds real .xlsx files, reads each sheet back and hands its rows to the importer for that
 * sheet, then checks the importer's result and the saved data. Workbook writes a temporary file
 * with NPOI. Import reads one sheet and calls ImportData on an importer taken from the test
 * kernel. The first test imports in dependency order: menu groups and courses first, then
 * categories that point at both, then items that find their category by name. The second test
 * checks that a bad row stops an import. Each test deletes its file in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Ninject;
using NPOI.XSSF.UserModel;
using Ralvario.Quokka.Admin.Facade;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.DataAssistant.Importer;
using Ralvario.Quokka.DataAssistant.Models;
using Ralvario.Quokka.Product.Service.Application;
using Xunit;

namespace Ralvario.Tests.Import
{
    public class ImportTests
    {
        /// <summary>A workbook as the admin fills it in: per sheet a header row of column names, then the data rows.</summary>
        private static string Workbook(params (string Sheet, object[][] Rows)[] sheets)
        {
            var workbook = new XSSFWorkbook();
            foreach (var (name, rows) in sheets)
            {
                var sheet = workbook.CreateSheet(name);
                // Row index r is the sheet row, so rows[0] is the header and data starts at sheet
                // row 1.
                for (int r = 0; r < rows.Length; r++)
                {
                    var row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        // Only boxed doubles and strings get a cell, so an int literal would be
                        // skipped silently. A data row shorter than its header leaves the trailing
                        // cells absent, which is how the second test leaves CourseCode, Category
                        // or SubGroupName1 empty.
                        if (rows[r][c] is double number) row.CreateCell(c).SetCellValue(number);
                        else if (rows[r][c] is string text) row.CreateCell(c).SetCellValue(text);
                    }
                }
            }
            // The "N" Guid format gives 32 hex digits with no dashes, so each call gets its own
            // file name in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), $"ralvario-import-{Guid.NewGuid():N}.xlsx");
            // The using block closes the stream before the path is returned, so the file is
            // complete when the Mapper opens it.
            using (var stream = File.Create(path)) workbook.Write(stream);
            return path;
        }

        /// <summary>As the assistant's import: each sheet read afresh from the file and handed to its importer.</summary>
        private static ImportResult Import<T>(string file, string sheet) where T : class
        {
            // The constraint only says T is a class, so ImportData is bound at run time through
            // dynamic. A type without a matching ImportData fails with a binder exception, not a
            // compile error.
            dynamic importer = TestDb.Program().Get<T>();
            // A new Mapper re-reads the file on every call, so each import sees the sheet exactly
            // as written.
            return importer.ImportData(new Npoi.Mapper.Mapper(file).Take(sheet).ToList(), null);
        }

        [Fact]
        public void AMenuSpreadsheetImportsThroughTheImportersAndASecondImportUpdates()
        {
            var kernel = TestDb.Program();
            string file = Workbook(
                ("MenuGroupTable", new[] { new object[] { "Code", "Description" }, new object[] { "MG1", "Lunch" } }),
                ("Course", new[] { new object[] { "CourseCode", "Description1" }, new object[] { "C1", "Starter" } }),
                ("Category", new[] { new object[] { "Code", "Category", "MenuGroupCode", "CourseCode" }, new object[] { "CT1", "Starters", "MG1", "C1" } }),
                ("MenuItem", new[] { new object[] { "ItemCode", "Description1", "Category", "Price" }, new object[] { "I1", "Dumplings", "Starters", 6.5 }, new object[] { "I2", "Spring rolls", "Starters", 5.0 } }));
            try
            {
                // The message reports insert and update counts: here the one MG1 row is 1 insert
                // and 0 updates.
                Assert.Equal("Import successful.Insert: 1 rows,update:0 rows. ", Import<MenuGroupImporter>(file, "MenuGroupTable").ToMessage());
                Assert.True(Import<CourseImporter>(file, "Course").IsSuccess);
                Assert.True(Import<MenuCategoryImporter>(file, "Category").IsSuccess);
                // The items refer to their category by its name "Starters", which exists only
                // because the Category sheet was imported just before.
                var items = Import<MenuItemImporter>(file, "MenuItem");
                Assert.True(items.IsSuccess, items.FailMessage);
                Assert.Equal(2, items.AddSuccessCount);

                Assert.Equal("Lunch", kernel.Get<MenuGroupSetupFacade>().Get("MG1").Description);
                Assert.Equal("MG1", Assert.Single(kernel.Get<MenuCategorySetupFacade>().GetOneCategory("CT1").MenuGroupList).Code);
                Assert.Equal("CT1", Assert.Single(kernel.Get<CourseSetupFacade>().Get("C1").MenuCategories).CategoryCode);
                var imported = kernel.Get<IMenuItemService>().ListByItemCodes(new[] { "I1", "I2" }).OrderBy(x => x.ItemCode).ToList();
                Assert.Equal(new[] { "Dumplings", "Spring rolls" }, imported.Select(x => x.Description1));
                // The spreadsheet holds doubles 6.5 and 5.0, and they come back as the decimal
                // prices 6.5m and 5m.
                Assert.Equal(new[] { 6.5m, 5m }, imported.Select(x => x.Price));
                Assert.All(imported, x => Assert.Equal("CT1", x.CategoryCode));

                // Importing the same MenuItem sheet again finds I1 and I2 already present, so the
                // result is 0 inserts and 2 updates.
                var again = Import<MenuItemImporter>(file, "MenuItem");
                Assert.Equal((true, 0, 2), (again.IsSuccess, again.AddSuccessCount, again.UpdateSuccessCount));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ARowThatBreaksARuleStopsTheImportWithTheImportersMessage()
        {
            var kernel = TestDb.Program();
            var setup = kernel.Get<MenuCategorySetupFacade>();
            // Saving category name "Broths" under CT5 first makes the Taken sheet's CT9 row reuse
            // a name that is already in use.
            setup.SaveCategory(new Ralvario.Quokka.Admin.Facade.Dtos.MenuCategoryDTO { Code = "CT5", Category = "Broths" });
            string file = Workbook(
                ("Category", new[] { new object[] { "Code", "Category", "CourseCode" }, new object[] { "CT6", "Salads" }, new object[] { "CT7", "Grill", "NOPE" }, new object[] { "CT8", "Sweets" } }),
                ("Taken", new[] { new object[] { "Code", "Category" }, new object[] { "CT9", "Broths" } }),
                ("Grouped", new[] { new object[] { "Code", "Category", "MenuGroupCode" }, new object[] { "CT10", "Noodles", "NOPE" } }),
                ("Unknown", new[] { new object[] { "ItemCode", "Description1", "ItemGroup" }, new object[] { "I9", "Tea", "NOPE" } }),
                ("Unnamed", new[] { new object[] { "SubGroupCode", "SubGroupName1" }, new object[] { "SG1" } }),
                ("Empty", new[] { new object[] { "Code", "Description" } }));
            try
            {
                var result = Import<MenuCategoryImporter>(file, "Category");
                // Row numbers count the header as row 1: CT6 is row 2 and CT7 is row 3, the first
                // row whose CourseCode does not exist.
                Assert.Equal("Import fail. Row:3,CourseCode [NOPE] is not exist", result.ToMessage());
                // CT8 comes after the failing row and is never saved, so the import stops at the
                // first bad row.
                Assert.Null(setup.Get("CT8"));
                Assert.Equal("Import fail. Row:2,MenuGroupCode [NOPE] is not exist", Import<MenuCategoryImporter>(file, "Grouped").ToMessage());
                Assert.Null(setup.Get("CT10"));
                // A category name in use is refused by the admin facade the importer saves through.
                Assert.Equal("Category:Broths is exist", Assert.Throws<MessageException>(() => Import<MenuCategoryImporter>(file, "Taken")).Message);
                // FailMessage carries only the row text; ToMessage is what adds the "Import fail.
                // " prefix seen in the other asserts.
                Assert.Equal("Row:2,ItemGroup [NOPE] is not exist", Import<MenuItemImporter>(file, "Unknown").FailMessage);
                Assert.Null(kernel.Get<MenuItemSetupFacade>().Get("I9"));
                // A required field left empty is refused by the DTO's own attribute.
                var unnamed = Import<SubItemGroupImporter>(file, "Unnamed");
                // The SG1 row has no SubGroupName1 cell, and the failure names the field in
                // brackets.
                Assert.Equal((false, "[SubGroupName1]"), (unnamed.IsSuccess, unnamed.FailMessage));
                // A sheet with only its header row has no data rows, and the importer answers with
                // its no-data message.
                Assert.Equal("Import fail.  no data", Import<MenuGroupImporter>(file, "Empty").ToMessage());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
