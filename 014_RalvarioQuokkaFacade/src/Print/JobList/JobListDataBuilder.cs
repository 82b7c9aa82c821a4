/*
 * Turns order data gathered in JobListPrintSourceData into print models for job lists.
 * BuildHeadData maps the order head into a JobListHeadData with formatted dates, integer enum
 * codes and cleaned text. BuildItemData walks the order lines and, for each one whose item code
 * matches a menu item, builds a JobListItemData. It joins category, course and ingredient data and
 * reads print options from the PrintContext. The two methods share no state and can be called in
 * either order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using Ralvario.Infrastructure.Common.Entities;

namespace Ralvario.Quokka.Facade.Print.JobList
{
  public class JobListDataBuilder
  {
    public JobListHeadData BuildHeadData(JobListPrintSourceData printOrderRoot)
    {
      var result = new JobListHeadData();
      // The head is taken by an "as" cast, so an order head that is null or not an OrderHead makes
      // the method return null.
      var orderHead = printOrderRoot.OrderHead as OrderHead;
      if (orderHead == null)
      {
        return null;
      }
      var tableNo = String.IsNullOrEmpty(orderHead.TeamTables) ? orderHead.TableNo : orderHead.TeamTables;
      // Team tables take precedence over the single table number, and spaces are stripped. For
      // example, "A 1, A 2" becomes "A1,A2", and a null value becomes "".
      result.TableNo = tableNo != null ? tableNo.Replace(" ", "") : ""; 
      
      if (printOrderRoot.TableSet != null)
      {
        result.TableDescription = printOrderRoot.TableSet.Description;
      }
      else
      {
        result.TableDescription = "";
      }
      result.OrderNo = orderHead.OrderNo;
      // OrderDate holds only the date, while OrderDateTime adds hours and minutes in 24-hour form.
      result.OrderDate = orderHead.OrderDate.ToString("dd/MM/yyyy");
      result.OrderDateTime = orderHead.OrderDate.ToString("dd/MM/yyyy HH:mm");
      result.OrderKind = (int) orderHead.BillKind;
      result.IsDelivery = orderHead.Delivery;
      result.SourceKind = (int) orderHead.SourceKind;
      result.OrderType = (int) orderHead.OrderType;
      result.Persons = orderHead.Persons;
      result.Kids = orderHead.Kids;
      
      result.ServicePerson = orderHead.ServicePerson;
      result.OpName = orderHead.OpName;
      result.MachineID = orderHead.MachineID;
      result.Channel = orderHead.Channel;
      result.ChannelOrderDisplayId = orderHead.ChannelOrderDisplayId;
      // DueTime stays null when the order has no due time.
      result.DueTime = orderHead.DueTime.HasValue ? orderHead.DueTime.Value : null;
      result.VIPNo = orderHead.VIPNo;
      result.MemberID = orderHead.MemberID;
      result.CustomerName = orderHead.CustomerName;
      result.CustomerTelephone = orderHead.CustomerTelephone;
      result.CustomerAddress = orderHead.CustomerAddress;
      result.DollarDiscount = orderHead.DollarDiscount;
      if (orderHead.OrderItems != null)
      {
        // Marks the head as having new items when at least one order line has PrintFlag set.
        if (orderHead.OrderItems.Count(x => x.PrintFlag == true) > 0)
        {
          result.IsAddNewItem = true;
        }
      }

      result.Notes = orderHead.Notes;
      if (result.Notes != null)
      {
        // Only carriage returns are replaced, so a "\r\n" pair becomes a space followed by a
        // newline, and line breaks survive.
        result.Notes = result.Notes.Replace('\r', ' ');
      }
      result.TotalItems =  0;
      if (orderHead.OrderItems != null)
      {
        // Each pass overwrites BalanceOpName, so the last order line's operator is kept. A
        // non-null but empty item list leaves it unset, and only a null list falls back to the
        // order's OpName.
        foreach (var orderItem in orderHead.OrderItems)
        {
          result.BalanceOpName = orderItem.OrderOperator;
        }
      }
      else
      {
        result.BalanceOpName = orderHead.OpName;
      }
      return result;
    }

    public IList<JobListItemData> BuildItemData(PrintContext printContext, JobListPrintSourceData printOrderRoot,BillKindEnum billKind, bool payAfterDinner)
    {
      var listItem = new List<JobListItemData>();
      
      // Order lines whose ItemCode has no matching menu item produce no output row, so the result
      // can be shorter than OrderItems.
      foreach (var abItem in printOrderRoot.OrderItems)
      {
        var printItem = new JobListItemData();
        var item = printOrderRoot.MenuItems.FirstOrDefault(x => x.ItemCode == abItem.ItemCode);
        if (item != null)
        {
          var category = printOrderRoot.Categories.FirstOrDefault(x => x.Code == abItem.CategoryCode);
          var ingredient = printOrderRoot.Ingredients.FirstOrDefault(x => x.ItemCode == abItem.ItemCode);

          if (!string.IsNullOrEmpty(abItem.CourseCode))
          {
            // A CourseCode with no matching course leaves the course description and index unset.
            var course = printOrderRoot.Courses.FirstOrDefault(x => x.CourseCode == abItem.CourseCode);
            if (course != null)
            {
              printItem.CourseDescription1 = course.Description1;
              printItem.CourseDescription2 = course.Description2;
              // Course OrderIndex is shifted by one for printing, so OrderIndex 0 prints as course
              // 1.
              printItem.CourseIndex = course.OrderIndex + 1;
            }
            // CourseCode is copied even when no course matched, so the line still carries its
            // code.
            printItem.CourseCode = abItem.CourseCode;
          }
          
          var orderItem = abItem;
          printItem.ItemCode = abItem.ItemCode;
          printItem.SerialNo = orderItem.SerialNo;
          printItem.ParentSerialNo = orderItem.ParentSerialNo;
          var subDes = "";
          var barCode = "";
          // For multi-price items, PriceSelect 0 to 3 picks the matching sub description, barcode
          // and cost. Any other value leaves the sub description and barcode empty and Cost unset.
          if (item.Multiple)
          {
            switch (abItem.PriceSelect)
            {
              case 0:
                subDes = item.SubDescription;
                barCode = item.BarCode;
                printItem.Cost = item.Cost;
                break;
              case 1:
                subDes = item.SubDescription1;
                barCode = item.BarCode1;
                printItem.Cost = item.Cost1;
                break;
              case 2:
                subDes = item.SubDescription2;
                barCode = item.BarCode2;
                printItem.Cost = item.Cost2;
                break;
              case 3:
                subDes = item.SubDescription3;
                barCode = item.BarCode3;
                printItem.Cost = item.Cost3;
                break;
            }
          }
          else
          {
            // Single-price items use the base barcode and cost and have no sub description.
            barCode = item.BarCode;
            printItem.Cost = item.Cost;
          }
          var conditionStr = abItem.Condition.ToDescription();
          printItem.Condition = abItem.Condition;
          printItem.SubDescription = subDes;
          printItem.SubDescriptionSwap = item.SubDescriptionSwap;
          printItem.ConditionStr = conditionStr;
          printItem.Barcode = barCode;
          var printAll = printContext.PrintJob.PrintAll;
          // printAll ends up false only when the job is not PrintAll and the order is
          // pay-after-dinner. In every other case, GetPrintJobListQty gets true.
          if (!printAll && !payAfterDinner)
          {
            printAll = true;
          }
          printItem.Qty = abItem.GetPrintJobListQty(printAll);
          printItem.VoidFlag = abItem.VoidFlag;
          printItem.Description1 = item.Description1;
          printItem.Description2 = item.Description2;
          printItem.Description3 = item.Description3;
          printItem.Description4 = item.Description4;
          if (category != null)
          {
            printItem.Category = category.Category;
            printItem.Category1 = category.Category1;
          }
          printItem.IDNo = orderItem.IDNo ;
          printItem.VoidReason = orderItem.VoidReason;
          // A seat is shown only when the profile option is on and the seat number is neither
          // blank nor "0". It is wrapped in parentheses, so "3" prints as "(3)", and every other
          // case gets "".
          if (printContext.ProfilePrintOption.PrintSeatNumberOnJobList &&
              !string.IsNullOrWhiteSpace(orderItem.SeatNumber) && orderItem.SeatNumber != "0")
          {
            printItem.SeatNumber = orderItem.SeatNumber != null ? "(" + orderItem.SeatNumber + ")" : "" ;
          }
          else
          {
            printItem.SeatNumber = "";
          }

          printItem.JobListColor = item.JobListColor;
          printItem.Instruction =  abItem.IsInstruction();
          printItem.Price = abItem.Price;
          printItem.DiscountRate = abItem.Discount;
          printItem.SpecialOrder = abItem.SpecialOrder;
          if (ingredient != null)
          {
            printItem.Ingredients = ingredient.Ingredients;
          }

          printItem.ItemGroup = item.ItemGroup;
          // The four printer ports are kept in fixed order: main port, then ports 1, 2 and 3.
          printItem.PrinterNumber = new int[4] {item.PrinterPort, item.PrinterPort1, item.PrinterPort2, item.PrinterPort3};
          printItem.ManuallyEnterWeight = abItem.ManuallyEnterWeight;
          printItem.Scalable = item.Scalable;
          listItem.Add(printItem);
        }

        
      }
      
      return listItem;
    }
  }
}
