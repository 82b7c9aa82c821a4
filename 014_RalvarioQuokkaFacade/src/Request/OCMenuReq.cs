/*
 * Asks for the menu at a time given as a string, for an integer order type and a list of menu
 * groups.
 */
using Ralvario.Quokka.Common.Enums;
using System.Collections.Generic;

namespace Ralvario.Quokka.Facade.Request
{
    public class OCMenuReq
    {
        public string CurrentTime { get; set; }
        public int OrderType { get; set; }
        public List<string> MenuGroups { get; set; }
    }
}
