/*
 * Holds order instructions for each order type. Instruction prefers the single InstructionModel
 * when it has any non-whitespace text; otherwise it falls back to the list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MIREVIO.Model.Models.OperationSetup
{
    public class Orderinstructions
    {
        public OrderInstruction Table { get; set; }
        public OrderInstruction TakeOut { get; set; }
        public OrderInstruction DineIn { get; set; }
        public OrderInstruction Delivery { get; set; }
        public OrderInstruction Curbside { get; set; }
    }
    public class OrderInstruction
    {
        /// <summary>
        /// For example, if InstructionModel is "Ring bell", this returns a one-element array and
        /// ignores the list. If InstructionModel is blank or whitespace, the list is copied to an
        /// array, and the result is null when the list is null.
        /// </summary>
        public string[] Instruction
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(InstructionModel))
                {
                    return new string[] { InstructionModel };
                }                
                return InstructionsModel?.ToArray();
            }
        }
        public List<string> InstructionsModel { get; set; }

        public string InstructionModel { get; set; }

    }
}
