/*
 * Imports the rows of one spreadsheet sheet into entities of type T inside a single UnitOfWork.
 * Each row either finds an existing entity through GetExistEntity or gets a new one from
 * GetNewEntity. The row's dynamic values are then copied onto that entity, which is checked by its
 * data-annotation attributes and then by the subclass's Validate before SaveEntity is called. The
 * first row that fails validation ends the import without Complete being called. Complete is also
 * skipped once any save has failed. ExportData returns 0 unless a subclass overrides it.
 */
using Npoi.Mapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Quokka.DataAssistant.Models;
using Ralvario.Quokka.DataAssistant.Utils;

namespace Ralvario.Quokka.DataAssistant.Importer
{
    /// <summary>
    /// 导入器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class AbstractImporter<T>
    {
        #region 辅助方法
        /// <summary>
        /// 获取现有的实体
        /// </summary>
        /// <param name="data"></param>
        protected abstract T GetExistEntity(dynamic data);

        /// <summary>
        /// 获取一个新的实体
        /// </summary>
        /// <param name="data"></param>
        protected abstract T GetNewEntity(dynamic data);

        /// <summary>
        /// 把实体添加入数据库。
        /// </summary>
        /// <param name="entityDTO"></param>
        protected abstract BooleanResult SaveEntity(T entityDTO, bool isNew);

        /// <summary>
        /// 验证实体
        /// </summary>
        /// <param name="entityDTO"></param>
        /// <param name="iRow"></param>
        /// <returns></returns>
        protected abstract string Validate(T entityDTO, int iRow);
        #endregion

        #region 导入方法
        /// <summary>
        /// 导入一个表格数据
        /// </summary>
        /// <param name="sheetData"></param>
        /// <param name="attachData"></param>
        public virtual ImportResult ImportData(IList<RowInfo<dynamic>> sheetData, dynamic attachData = null)
        {
            ImportResult result = new ImportResult();
            // With an empty sheet no unit of work is opened, and IsSuccess keeps its default of
            // false.
            if (sheetData.Count() > 0)
            {
                // IsSuccess starts as true so that a failed save later in the loop can switch it
                // off and block Complete.
                result.IsSuccess = true;
                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    for (int i = 0; i < sheetData.Count; i++)
                    {
                        bool isNew = false;
                        // A new entity is requested only when no existing one is found. If
                        // GetNewEntity also returns null, the row is skipped and is not counted.
                        dynamic entityDTO = GetExistEntity(sheetData[i].Value);
                        if (entityDTO == null)
                        {
                            entityDTO = GetNewEntity(sheetData[i].Value);
                            if (entityDTO == null)
                            {
                                continue;
                            }
                            isNew = true;
                            // The add and update counters go up before validation and saving, so
                            // they also count a row that fails later.
                            result.AddSuccessCount++;
                        }
                        else
                        {
                            result.UpdateSuccessCount++;
                        }

                        // The row's values overwrite the entity's properties before any check, so
                        // both validators see the imported data.
                        entityDTO = EntityUtils.CopyDynamicPropeties<T>(sheetData[i].Value, entityDTO);
                        // The attribute checks run first. The subclass's Validate, given the
                        // zero-based row index i, runs only when they return nothing.
                        string validateMessage = AttributeValidator.Validate<T>(entityDTO);
                        if (string.IsNullOrWhiteSpace(validateMessage))
                        {
                            validateMessage = Validate(entityDTO, i);
                        }
                        if (!string.IsNullOrWhiteSpace(validateMessage))
                        {
                            // Returning here leaves the unit of work without calling Complete, and
                            // FailMessage holds only this row's message.
                            result.IsSuccess = false;
                            result.FailMessage = validateMessage;
                            return result;
                        }

                        // After a failed save, the following rows are still fetched and validated
                        // but are no longer saved.
                        if (result.IsSuccess)
                        {
                            if (!SaveEntity(entityDTO, isNew).Result)
                            {
                                result.IsSuccess = false;
                            }
                        }
                    }//for

                    if (result.IsSuccess)
                    {
                        unitOfWork.Complete();
                    }
                }//using
            }
            else
            {
                // The count is 0 here, so UpdateSuccessCount is set to 0.
                result.UpdateSuccessCount = sheetData.Count();
                result.FailMessage = " no data";
            }
            return result;
        }
        #endregion

        #region 数据导出
        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="fileName"></param>
        public virtual int ExportData(string fileName, string sheetName, string attachSheetName = null)
        {
            return 0;
        }
        #endregion
    }
}
