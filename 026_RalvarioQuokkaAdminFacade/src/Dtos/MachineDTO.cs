/*
 * Holds one terminal's settings for the admin pages as plain properties with no logic of its own;
 * LinkTableGroupList holds the table pages the terminal shows, each row carrying its own
 * MachineID.
 */
using System;
using System.Collections.Generic;
using Ralvario.Quokka.Common.Enums;

namespace Ralvario.Quokka.Admin.Facade.Dtos
{
    /// <summary>
    /// A terminal with its printers, drawer and the table pages linked to it.
    /// </summary>
    public class MachineDTO
    {
        public string MachineID { get; set; }

        public string ClientUniqueID { get; set; }

        public bool Disabled { get; set; }

        public int DefaultPrinter { get; set; }

        public int DefaultCheckListPrinter { get; set; }

        public int FixedJobListPrinter { get; set; }

        public string DefaultDrawerNo { get; set; }

        public string Description { get; set; }

        public DateTime CreateAt { get; set; }

        /// <summary>
        /// Nullable, unlike CreateAt, so a machine can be listed with no bind time at all.
        /// </summary>
        public DateTime? BindAt { get; set; }

        public int DefaultKitchenScreen { get; set; }

        public string IpAddress { get; set; }

        public MachineTypeEnum MachineType { get; set; }

        public List<MachineLinkTableGroupDTO> LinkTableGroupList { get; set; }
    }
}
