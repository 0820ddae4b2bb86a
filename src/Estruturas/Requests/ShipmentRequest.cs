/*
 * Request model for creating expeditions: user and token wrap one Manifest, whose Expeditions
 * carry shipper, recipient, service options and grouped package Details. It is serialized to JSON
 * with property names as declared, casing included.
 */
using Classes;

namespace Integration.Fornecedores.Alnetro.Structures
{
    public class ShipmentRequest
    {
        public string User { get; set; }
        public string Token { get; set; }
        public Manifest Manifest { get; set; }
    }

    public class Manifest
    {
        public string Number { get; set; }
        public string CarPlate { get; set; }
        public string DateExitTruck { get; set; }
        /// <summary>
        /// PartyFrom and PartyTo serialize their lowercase inner properties as written;
        /// Shipment.Inserir sends both objects empty.
        /// </summary>
        public PartyFrom PartyFrom { get; set; }
        public PartyTo PartyTo { get; set; }
        public Expeditions[] Expeditions { get; set; }
    }

    public class PartyFrom
    {
        public string partyfrom { get; set; }
    }

    public class PartyTo
    {
        public string partyto { get; set; }
    }

    public class Expeditions
    {
        public string AgentReference { get; set; }
        public string ATCode { get; set; }
        public Shipper Shipper { get; set; }
        public Remittee Remittee { get; set; }
        public string CollectionDate { get; set; }
        public string Priority { get; set; }
        public string Deliverydate { get; set; }
        public string Incoterm { get; set; }
        public string UnloadObservations { get; set; }
        public string LoadObservations { get; set; }
        public string Observations { get; set; }
        /// <summary>
        /// COD is Y or N, and CODType is CASH, CHECK or empty, as Shipment.GetExpeditions fills
        /// them from the cash-on-delivery flags.
        /// </summary>
        public string COD { get; set; }
        public float CODValue { get; set; }
        public string CODType { get; set; }
        public string Platform { get; set; }
        public string RecGuias { get; set; }
        public float InsuranceValue { get; set; }
        /// <summary>
        /// Each entry stands for one group of identical packages, with Quantity counting them.
        /// </summary>
        public Details[] Details { get; set; }
        public string BarCodes { get; set; }
        public string ClientReference { get; set; }
    }

    public class Shipper
    {
        public string Name { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
    }

    /// <summary>
    /// Has exactly the Shipper fields, as a separate type for the recipient side.
    /// </summary>
    public class Remittee : Shipper
    {
    }

    public class Details
    {
        public string Description { get; set; }
        public string PackingType { get; set; }
        public int Quantity { get; set; }
        public float Weight { get; set; }
        public float Volume { get; set; }
        /// <summary>
        /// Shipment.GetExpeditions sets Width, Length and Height to the package dimensions
        /// multiplied by 100 and truncated to int.
        /// </summary>
        public int Width { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public float LDM { get; set; }
    }
}
