/*
 * Client side of a SOAP authorization service: data contracts for licences, clients, products,
 * roles, accesses, users, contexts and tokens, one request and response message pair per
 * operation, the service contract interface, and a ClientBase-derived client. A caller passes
 * plain strings to a public method on AuthorizationWebServiceSoapClient. That method packs them
 * into a request body inside an unwrapped message contract, sends it through the explicitly
 * implemented interface member to the WCF channel, and returns the single result field of the
 * reply body. DataContractSerializer handles every type, so the attributes alone fix element
 * names, namespace and order.
 */
namespace QuaveRex.Services.Borg {
    using System.Runtime.Serialization;
    using System;
    
    
    namespace AuthorizationWebService {
        
        /// <summary>
        /// Licence record. GetLicenceInfo returns one, and it is also nested in ClientProxy,
        /// ProductProxy, AccessProxy and UserProxy. The DataContract Name and Namespace, not the
        /// CLR class name, identify it on the wire, so renaming the class changes nothing the
        /// service sees, but editing those attribute values breaks matching. IsReference is not
        /// set, so the serializer writes a shared instance again at each place it is reached. A
        /// locally built graph that loops back, such as a licence whose access points to the same
        /// licence, cannot be serialized.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="LicenceProxy", Namespace="http://telrovo.pl/wk.borg/")]
        public class LicenceProxy : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Holds elements that the reader met but could not map to a member. It stays null when
            /// the payload matched the contract exactly. When the object is serialized again these
            /// elements are written back out, so data the class does not model survives a
            /// read-modify-send round trip.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private long IdField;
            
            private string SapIdField;
            
            private AuthorizationWebService.LicenceOrigin OriginField;
            
            private long MaxAccessesCountField;
            
            private System.Nullable<System.DateTime> ExpirationGraceDateField;
            
            private System.Nullable<System.DateTime> ExpirationDateField;
            
            private System.DateTime StartDateField;
            
            private string ExtensionUrlField;
            
            private bool LockedField;
            
            private System.Nullable<System.DateTime> LockedLastModyficationField;
            
            private bool HasFreeAccessesField;
            
            private int AllowedSessionKillNumberField;
            
            private AuthorizationWebService.AccessProxy[] AccessesField;
            
            private AuthorizationWebService.ClientProxy ClientField;
            
            private AuthorizationWebService.ProductProxy ProductField;
            
            private AuthorizationWebService.RoleProxy RoleField;
            
            private AuthorizationWebService.UserProxy[] AdminUsersField;
            
            private AuthorizationWebService.ContextProxy[] ContextsField;
            
            /// <summary>
            /// The IExtensibleDataObject slot. It is not a DataMember, so it never appears as its
            /// own element. Unlike the data members, its setter has no equality guard. The
            /// serializer assigns it while reading and consumes it while writing.
            /// </summary>
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// IsRequired makes reading fail with a SerializationException when the Id element is
            /// absent, instead of leaving 0. Members without Order sort before every numbered
            /// member and alphabetically among themselves, so the elements go out as Id, SapId,
            /// then Origin (2), MaxAccessesCount (3) and so on up to Contexts (17). The reader
            /// expects that sequence. An element out of place is not matched to its member and
            /// falls into ExtensionData, and a required member then counts as missing.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public long Id {
                get {
                    return this.IdField;
                }
                set {
                    // Stores only when the value differs. Nothing else reacts to a change, so the
                    // effect equals a plain assignment: setting 5 over 5 just skips the write.
                    // Every value-typed member in these classes uses the same Equals guard.
                    if ((this.IdField.Equals(value) != true)) {
                        this.IdField = value;
                    }
                }
            }
            
            /// <summary>
            /// With EmitDefaultValue=false, a null string is left out of the output and an absent
            /// element reads back as null. An empty string is still written as an empty element, so
            /// null and "" stay distinct. The member has no explicit Name, so the property name is
            /// the element name, and renaming the property changes the contract.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
            public string SapId {
                get {
                    return this.SapIdField;
                }
                set {
                    // ReferenceEquals compares references, not characters. A different string
                    // instance with equal text is still stored, and null over null is skipped.
                    // Reference-typed members throughout the file are guarded this way.
                    if ((object.ReferenceEquals(this.SapIdField, value) != true)) {
                        this.SapIdField = value;
                    }
                }
            }
            
            /// <summary>
            /// The enum is written by member name, such as Borg or Sap, not by its number.
            /// IsRequired, with the default EmitDefaultValue, means the element is always written,
            /// even for Other (0). A reply that lacks it fails to deserialize rather than
            /// defaulting to Other.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
            public AuthorizationWebService.LicenceOrigin Origin {
                get {
                    return this.OriginField;
                }
                set {
                    if ((this.OriginField.Equals(value) != true)) {
                        this.OriginField = value;
                    }
                }
            }
            
            /// <summary>
            /// A long that is always written, including 0. Nothing in this class relates it to the
            /// length of Accesses or to HasFreeAccesses, so the three values are reported exactly
            /// as they arrived.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
            public long MaxAccessesCount {
                get {
                    return this.MaxAccessesCountField;
                }
                set {
                    if ((this.MaxAccessesCountField.Equals(value) != true)) {
                        this.MaxAccessesCountField = value;
                    }
                }
            }
            
            /// <summary>
            /// Nullable and required at once. A null is still written, as an element marked
            /// xsi:nil, rather than being omitted. On read the element must be present but may be
            /// nil. Nothing here checks that it falls on or after ExpirationDate.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
            public System.Nullable<System.DateTime> ExpirationGraceDate {
                get {
                    return this.ExpirationGraceDateField;
                }
                set {
                    // Nullable<DateTime>.Equals boxes the argument and treats two empty values as
                    // equal, so null over null and an identical date over itself are both skipped.
                    // Dates that differ only in Kind compare equal on ticks, so a change of Kind
                    // alone is not stored.
                    if ((this.ExpirationGraceDateField.Equals(value) != true)) {
                        this.ExpirationGraceDateField = value;
                    }
                }
            }
            
            /// <summary>
            /// Same nil handling as ExpirationGraceDate. A licence with no value here is sent as a
            /// nil element, never as a missing one, because the member is required.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
            public System.Nullable<System.DateTime> ExpirationDate {
                get {
                    return this.ExpirationDateField;
                }
                set {
                    if ((this.ExpirationDateField.Equals(value) != true)) {
                        this.ExpirationDateField = value;
                    }
                }
            }
            
            /// <summary>
            /// A plain DateTime, so an unset value goes out as DateTime.MinValue rather than nil.
            /// The serializer writes the DateTimeKind with the value: Utc gets a Z suffix, Local a
            /// numeric offset and Unspecified neither. The Kind a caller sets therefore changes
            /// what the service receives.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
            public System.DateTime StartDate {
                get {
                    return this.StartDateField;
                }
                set {
                    if ((this.StartDateField.Equals(value) != true)) {
                        this.StartDateField = value;
                    }
                }
            }
            
            /// <summary>
            /// Omitted when null. Order=7 places it between StartDate and Locked.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
            public string ExtensionUrl {
                get {
                    return this.ExtensionUrlField;
                }
                set {
                    if ((object.ReferenceEquals(this.ExtensionUrlField, value) != true)) {
                        this.ExtensionUrlField = value;
                    }
                }
            }
            
            /// <summary>
            /// Always written. A licence object created locally starts as false until a value is
            /// assigned or read.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
            public bool Locked {
                get {
                    return this.LockedField;
                }
                set {
                    if ((this.LockedField.Equals(value) != true)) {
                        this.LockedField = value;
                    }
                }
            }
            
            /// <summary>
            /// Nullable and required, like the expiry dates. It is stored independently of Locked:
            /// setting one never touches the other, so any consistency between them comes from
            /// whoever fills the object.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
            public System.Nullable<System.DateTime> LockedLastModyfication {
                get {
                    return this.LockedLastModyficationField;
                }
                set {
                    if ((this.LockedLastModyficationField.Equals(value) != true)) {
                        this.LockedLastModyficationField = value;
                    }
                }
            }
            
            /// <summary>
            /// An independent flag. This class computes nothing from MaxAccessesCount or Accesses,
            /// so a reader gets whatever value the service sent.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=10)]
            public bool HasFreeAccesses {
                get {
                    return this.HasFreeAccessesField;
                }
                set {
                    if ((this.HasFreeAccessesField.Equals(value) != true)) {
                        this.HasFreeAccessesField = value;
                    }
                }
            }
            
            /// <summary>
            /// An int that is always written. Zero is both the default of a fresh local object and
            /// a legal wire value, so the two cases cannot be told apart after reading.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
            public int AllowedSessionKillNumber {
                get {
                    return this.AllowedSessionKillNumberField;
                }
                set {
                    if ((this.AllowedSessionKillNumberField.Equals(value) != true)) {
                        this.AllowedSessionKillNumberField = value;
                    }
                }
            }
            
            /// <summary>
            /// Omitted when null. An empty array is written as an empty element and reads back as a
            /// zero-length array, so null and empty stay distinct through a round trip. The getter
            /// hands out the stored array itself, so changing an element changes this licence.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
            public AuthorizationWebService.AccessProxy[] Accesses {
                get {
                    return this.AccessesField;
                }
                set {
                    // The guard compares array references only. Assigning a new array with the
                    // same contents replaces the stored one, while editing the existing array in
                    // place needs no assignment at all.
                    if ((object.ReferenceEquals(this.AccessesField, value) != true)) {
                        this.AccessesField = value;
                    }
                }
            }
            
            /// <summary>
            /// Points to the owning client when the service includes it, otherwise null.
            /// ClientProxy.Licences can hold this same licence, so a locally assembled graph must
            /// not link both directions before being serialized.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
            public AuthorizationWebService.ClientProxy Client {
                get {
                    return this.ClientField;
                }
                set {
                    if ((object.ReferenceEquals(this.ClientField, value) != true)) {
                        this.ClientField = value;
                    }
                }
            }
            
            /// <summary>
            /// Omitted when null. ProductProxy.Licences can contain licences that point back here,
            /// giving another possible loop in a graph built on the client.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
            public AuthorizationWebService.ProductProxy Product {
                get {
                    return this.ProductField;
                }
                set {
                    if ((object.ReferenceEquals(this.ProductField, value) != true)) {
                        this.ProductField = value;
                    }
                }
            }
            
            /// <summary>
            /// A single role, unlike the Roles arrays on AccessProxy and ContextProxy. It is
            /// omitted when null.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
            public AuthorizationWebService.RoleProxy Role {
                get {
                    return this.RoleField;
                }
                set {
                    if ((object.ReferenceEquals(this.RoleField, value) != true)) {
                        this.RoleField = value;
                    }
                }
            }
            
            /// <summary>
            /// An array of UserProxy, omitted when null. Each UserProxy can in turn list licences
            /// in ClientsAdministrated, so the same licence may be reached more than once in a
            /// reply.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=16)]
            public AuthorizationWebService.UserProxy[] AdminUsers {
                get {
                    return this.AdminUsersField;
                }
                set {
                    if ((object.ReferenceEquals(this.AdminUsersField, value) != true)) {
                        this.AdminUsersField = value;
                    }
                }
            }
            
            /// <summary>
            /// The last member, at Order=17. An element after it that the contract does not know
            /// goes into ExtensionData rather than causing an error.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=17)]
            public AuthorizationWebService.ContextProxy[] Contexts {
                get {
                    return this.ContextsField;
                }
                set {
                    if ((object.ReferenceEquals(this.ContextsField, value) != true)) {
                        this.ContextsField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// A client record with an Id, an optional SapId, a name, a URL string, a list of profile
        /// pairs and its licences. Id is the only member that must appear. All the others are
        /// reference types with EmitDefaultValue=false, so they are omitted when null and read back
        /// as null when absent.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ClientProxy", Namespace="http://telrovo.pl/wk.borg/")]
        public class ClientProxy : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Same round-trip holder as in the other contracts: unmatched elements are kept here
            /// and re-emitted when the object is sent again.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private long IdField;
            
            private string SapIdField;
            
            private string NameField;
            
            private string AccountActivationInfoUrlField;
            
            /// <summary>
            /// Backing store for ClientProfile. It is an array of pairs, not a dictionary.
            /// </summary>
            private AuthorizationWebService.KeyValue[] ClientProfileField;
            
            private AuthorizationWebService.LicenceProxy[] LicencesField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Required, in the default order group with SapId, so Id is written first and SapId
            /// second, alphabetically, before Name at Order=2.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public long Id {
                get {
                    return this.IdField;
                }
                set {
                    if ((this.IdField.Equals(value) != true)) {
                        this.IdField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
            public string SapId {
                get {
                    return this.SapIdField;
                }
                set {
                    if ((object.ReferenceEquals(this.SapIdField, value) != true)) {
                        this.SapIdField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
            public string Name {
                get {
                    return this.NameField;
                }
                set {
                    if ((object.ReferenceEquals(this.NameField, value) != true)) {
                        this.NameField = value;
                    }
                }
            }
            
            /// <summary>
            /// A plain string. Nothing here checks that it is a well-formed URL, and the value is
            /// passed on as received.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
            public string AccountActivationInfoUrl {
                get {
                    return this.AccountActivationInfoUrlField;
                }
                set {
                    if ((object.ReferenceEquals(this.AccountActivationInfoUrlField, value) != true)) {
                        this.AccountActivationInfoUrlField = value;
                    }
                }
            }
            
            /// <summary>
            /// An array of KeyValue pairs, kept in the order received. Nothing rejects two entries
            /// with the same key, so a lookup must scan the array and decide which duplicate wins.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
            public AuthorizationWebService.KeyValue[] ClientProfile {
                get {
                    return this.ClientProfileField;
                }
                set {
                    if ((object.ReferenceEquals(this.ClientProfileField, value) != true)) {
                        this.ClientProfileField = value;
                    }
                }
            }
            
            /// <summary>
            /// Licences of this client. Each LicenceProxy can carry a Client back-reference, which
            /// gives the same loop constraint noted on LicenceProxy.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
            public AuthorizationWebService.LicenceProxy[] Licences {
                get {
                    return this.LicencesField;
                }
                set {
                    if ((object.ReferenceEquals(this.LicencesField, value) != true)) {
                        this.LicencesField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// A product record. GetAllProducts, GetProductsUserHasAccessTo, GetUserProducts,
        /// GetUserProductsBySessionId, GetUserProductVariations and GetContextsOfUserICSProducts
        /// all return arrays of it. It mixes optional strings, which are omitted when null, with
        /// many required ints and bools that are always written. A reply missing any one of the
        /// required members fails to deserialize as a whole.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ProductProxy", Namespace="http://telrovo.pl/wk.borg/")]
        public class ProductProxy : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Unknown elements from the service's product contract are kept here for round trips.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private long IdField;
            
            private string SapIdField;
            
            private string NameField;
            
            /// <summary>
            /// Backing field for SessionLifetime. Its unit is whatever the service uses, and
            /// nothing in this class interprets it.
            /// </summary>
            private int SessionLifetimeField;
            
            private int OffLineSessionLifetimeField;
            
            private string EntryPointField;
            
            private string WelcomeEmailTemplateField;
            
            private string AccessRemovedEmailTemplateField;
            
            private string AccessExpiredEmailTemplateField;
            
            private string TermsOfUseLinkField;
            
            private bool HasManagableLicencesField;
            
            private bool HasLicencesField;
            
            private bool IsInformationProductField;
            
            private bool IsOfflineProductField;
            
            private bool InvisibleField;
            
            private bool NotifyField;
            
            private bool AddAccessOnRegistrationField;
            
            private bool FreeWebApplicationField;
            
            private bool UnconfirmedUserLogonField;
            
            private bool GenerateCodesField;
            
            private string DescriptionField;
            
            private AuthorizationWebService.LicenceProxy[] LicencesField;
            
            private AuthorizationWebService.ContextProxy[] ContextsField;
            
            private AuthorizationWebService.RoleProxy[] AutoRolesField;
            
            private byte[] IconField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Required and first on the wire, followed alphabetically by SapId from the same
            /// default order group, then Name at Order=2.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public long Id {
                get {
                    return this.IdField;
                }
                set {
                    if ((this.IdField.Equals(value) != true)) {
                        this.IdField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
            public string SapId {
                get {
                    return this.SapIdField;
                }
                set {
                    if ((object.ReferenceEquals(this.SapIdField, value) != true)) {
                        this.SapIdField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
            public string Name {
                get {
                    return this.NameField;
                }
                set {
                    if ((object.ReferenceEquals(this.NameField, value) != true)) {
                        this.NameField = value;
                    }
                }
            }
            
            /// <summary>
            /// Always written. SessionLifetime and OffLineSessionLifetime are separate ints with no
            /// relation enforced between them, and both start at 0 on a local object.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
            public int SessionLifetime {
                get {
                    return this.SessionLifetimeField;
                }
                set {
                    if ((this.SessionLifetimeField.Equals(value) != true)) {
                        this.SessionLifetimeField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
            public int OffLineSessionLifetime {
                get {
                    return this.OffLineSessionLifetimeField;
                }
                set {
                    if ((this.OffLineSessionLifetimeField.Equals(value) != true)) {
                        this.OffLineSessionLifetimeField = value;
                    }
                }
            }
            
            /// <summary>
            /// A plain string, omitted when null. Nothing in this class parses it.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
            public string EntryPoint {
                get {
                    return this.EntryPointField;
                }
                set {
                    if ((object.ReferenceEquals(this.EntryPointField, value) != true)) {
                        this.EntryPointField = value;
                    }
                }
            }
            
            /// <summary>
            /// This and the next two template members are optional strings at Order 6 to 8. A null
            /// template is simply missing from the payload.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
            public string WelcomeEmailTemplate {
                get {
                    return this.WelcomeEmailTemplateField;
                }
                set {
                    if ((object.ReferenceEquals(this.WelcomeEmailTemplateField, value) != true)) {
                        this.WelcomeEmailTemplateField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
            public string AccessRemovedEmailTemplate {
                get {
                    return this.AccessRemovedEmailTemplateField;
                }
                set {
                    if ((object.ReferenceEquals(this.AccessRemovedEmailTemplateField, value) != true)) {
                        this.AccessRemovedEmailTemplateField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
            public string AccessExpiredEmailTemplate {
                get {
                    return this.AccessExpiredEmailTemplateField;
                }
                set {
                    if ((object.ReferenceEquals(this.AccessExpiredEmailTemplateField, value) != true)) {
                        this.AccessExpiredEmailTemplateField = value;
                    }
                }
            }
            
            /// <summary>
            /// A string, not a Uri, so no format check happens on assignment or on read.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
            public string TermsOfUseLink {
                get {
                    return this.TermsOfUseLinkField;
                }
                set {
                    if ((object.ReferenceEquals(this.TermsOfUseLinkField, value) != true)) {
                        this.TermsOfUseLinkField = value;
                    }
                }
            }
            
            /// <summary>
            /// This and the nine flags after it, through GenerateCodes, are required bools at Order
            /// 10 to 19. Each is always written, even when false. A reply that lacks any one of
            /// them throws during deserialization instead of yielding false.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=10)]
            public bool HasManagableLicences {
                get {
                    return this.HasManagableLicencesField;
                }
                set {
                    if ((this.HasManagableLicencesField.Equals(value) != true)) {
                        this.HasManagableLicencesField = value;
                    }
                }
            }
            
            /// <summary>
            /// Separate from HasManagableLicences and from the Licences array. The class derives
            /// neither flag from the array, so a product can report HasLicences true with Licences
            /// null when the service omits the list.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
            public bool HasLicences {
                get {
                    return this.HasLicencesField;
                }
                set {
                    if ((this.HasLicencesField.Equals(value) != true)) {
                        this.HasLicencesField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
            public bool IsInformationProduct {
                get {
                    return this.IsInformationProductField;
                }
                set {
                    if ((this.IsInformationProductField.Equals(value) != true)) {
                        this.IsInformationProductField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
            public bool IsOfflineProduct {
                get {
                    return this.IsOfflineProductField;
                }
                set {
                    if ((this.IsOfflineProductField.Equals(value) != true)) {
                        this.IsOfflineProductField = value;
                    }
                }
            }
            
            /// <summary>
            /// A required flag like its neighbours. The client code does nothing with it; filtering
            /// by visibility, if any, belongs to callers.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=14)]
            public bool Invisible {
                get {
                    return this.InvisibleField;
                }
                set {
                    if ((this.InvisibleField.Equals(value) != true)) {
                        this.InvisibleField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=15)]
            public bool Notify {
                get {
                    return this.NotifyField;
                }
                set {
                    if ((this.NotifyField.Equals(value) != true)) {
                        this.NotifyField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=16)]
            public bool AddAccessOnRegistration {
                get {
                    return this.AddAccessOnRegistrationField;
                }
                set {
                    if ((this.AddAccessOnRegistrationField.Equals(value) != true)) {
                        this.AddAccessOnRegistrationField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=17)]
            public bool FreeWebApplication {
                get {
                    return this.FreeWebApplicationField;
                }
                set {
                    if ((this.FreeWebApplicationField.Equals(value) != true)) {
                        this.FreeWebApplicationField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=18)]
            public bool UnconfirmedUserLogon {
                get {
                    return this.UnconfirmedUserLogonField;
                }
                set {
                    if ((this.UnconfirmedUserLogonField.Equals(value) != true)) {
                        this.UnconfirmedUserLogonField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=19)]
            public bool GenerateCodes {
                get {
                    return this.GenerateCodesField;
                }
                set {
                    if ((this.GenerateCodesField.Equals(value) != true)) {
                        this.GenerateCodesField = value;
                    }
                }
            }
            
            /// <summary>
            /// Optional text at Order=20, after all the required flags, so its position does not
            /// shift when a flag changes value.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=20)]
            public string Description {
                get {
                    return this.DescriptionField;
                }
                set {
                    if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                        this.DescriptionField = value;
                    }
                }
            }
            
            /// <summary>
            /// The product's licences, omitted when null. A LicenceProxy's Product member can point
            /// back to this product.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=21)]
            public AuthorizationWebService.LicenceProxy[] Licences {
                get {
                    return this.LicencesField;
                }
                set {
                    if ((object.ReferenceEquals(this.LicencesField, value) != true)) {
                        this.LicencesField = value;
                    }
                }
            }
            
            /// <summary>
            /// ContextProxy.Product can point back here, and RoleProxy.Contexts can reach the same
            /// contexts again, so a reply may contain a context at several places.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=22)]
            public AuthorizationWebService.ContextProxy[] Contexts {
                get {
                    return this.ContextsField;
                }
                set {
                    if ((object.ReferenceEquals(this.ContextsField, value) != true)) {
                        this.ContextsField = value;
                    }
                }
            }
            
            /// <summary>
            /// Roles as an array of RoleProxy, omitted when null, with nothing beyond that enforced
            /// here.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=23)]
            public AuthorizationWebService.RoleProxy[] AutoRoles {
                get {
                    return this.AutoRolesField;
                }
                set {
                    if ((object.ReferenceEquals(this.AutoRolesField, value) != true)) {
                        this.AutoRolesField = value;
                    }
                }
            }
            
            /// <summary>
            /// A byte array, which DataContractSerializer writes as base64 text. Null is omitted,
            /// while a zero-length array is written as an empty element and reads back as empty.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=24)]
            public byte[] Icon {
                get {
                    return this.IconField;
                }
                set {
                    if ((object.ReferenceEquals(this.IconField, value) != true)) {
                        this.IconField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// A role record: a required Id, an optional name and the contexts the role covers.
        /// ContextProxy.Roles can list roles again, so role and context objects can refer to each
        /// other.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="RoleProxy", Namespace="http://telrovo.pl/wk.borg/")]
        public class RoleProxy : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Round-trip holder for unmatched role elements.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private long IdField;
            
            private string NameField;
            
            private AuthorizationWebService.ContextProxy[] ContextsField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Required. It shares the default group with Name, so alphabetical order writes Id
            /// before Name, then Contexts at Order=2.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public long Id {
                get {
                    return this.IdField;
                }
                set {
                    if ((this.IdField.Equals(value) != true)) {
                        this.IdField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
            public string Name {
                get {
                    return this.NameField;
                }
                set {
                    if ((object.ReferenceEquals(this.NameField, value) != true)) {
                        this.NameField = value;
                    }
                }
            }
            
            /// <summary>
            /// Omitted when null. Each ContextProxy can list RoleProxy objects, so a locally built
            /// pair that references each other forms a cycle, and the serializer refuses to write
            /// it because IsReference is off.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
            public AuthorizationWebService.ContextProxy[] Contexts {
                get {
                    return this.ContextsField;
                }
                set {
                    if ((object.ReferenceEquals(this.ContextsField, value) != true)) {
                        this.ContextsField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// One grant of a licence to a user. It carries a required Id and IsGroupAccess, required
        /// nullable dates, a required IsOffline flag, and optional links to token, user, licence,
        /// roles and contexts. Both LicenceProxy.Accesses and UserProxy.Accesses hold this type,
        /// and its User and Licence members point back, so a reply may contain the same access from
        /// both sides.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="AccessProxy", Namespace="http://telrovo.pl/wk.borg/")]
        public class AccessProxy : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Round-trip holder for unmatched access elements.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private long IdField;
            
            private bool IsGroupAccessField;
            
            private System.Nullable<System.DateTime> ExpirationDateField;
            
            private System.Nullable<System.DateTime> CreationDateField;
            
            private string UsedSessionIdField;
            
            private bool IsOfflineField;
            
            private AuthorizationWebService.TokenInfo TokenInfoField;
            
            private AuthorizationWebService.UserProxy UserField;
            
            private AuthorizationWebService.LicenceProxy LicenceField;
            
            private AuthorizationWebService.RoleProxy[] RolesField;
            
            private AuthorizationWebService.ContextProxy[] DisctinctIconizedContextsField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Required. Id and IsGroupAccess have no Order, so they share the default group and
            /// are written alphabetically: Id first, IsGroupAccess second. Renaming either property
            /// could swap their order on the wire.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public long Id {
                get {
                    return this.IdField;
                }
                set {
                    if ((this.IdField.Equals(value) != true)) {
                        this.IdField = value;
                    }
                }
            }
            
            /// <summary>
            /// Required, with no Order. It lands right after Id and before ExpirationDate at
            /// Order=2.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public bool IsGroupAccess {
                get {
                    return this.IsGroupAccessField;
                }
                set {
                    if ((this.IsGroupAccessField.Equals(value) != true)) {
                        this.IsGroupAccessField = value;
                    }
                }
            }
            
            /// <summary>
            /// Nullable and required. Null is written as nil, and the element must still be present
            /// in a reply.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
            public System.Nullable<System.DateTime> ExpirationDate {
                get {
                    return this.ExpirationDateField;
                }
                set {
                    if ((this.ExpirationDateField.Equals(value) != true)) {
                        this.ExpirationDateField = value;
                    }
                }
            }
            
            /// <summary>
            /// Same nil rule as ExpirationDate. Nothing checks that the creation date precedes the
            /// expiration date.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
            public System.Nullable<System.DateTime> CreationDate {
                get {
                    return this.CreationDateField;
                }
                set {
                    if ((this.CreationDateField.Equals(value) != true)) {
                        this.CreationDateField = value;
                    }
                }
            }
            
            /// <summary>
            /// An optional string, omitted when null, so a local object with no value sends nothing
            /// for it.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
            public string UsedSessionId {
                get {
                    return this.UsedSessionIdField;
                }
                set {
                    if ((object.ReferenceEquals(this.UsedSessionIdField, value) != true)) {
                        this.UsedSessionIdField = value;
                    }
                }
            }
            
            /// <summary>
            /// A required bool, separate from ProductProxy.IsOfflineProduct. This class links the
            /// two in no way.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
            public bool IsOffline {
                get {
                    return this.IsOfflineField;
                }
                set {
                    if ((this.IsOfflineField.Equals(value) != true)) {
                        this.IsOfflineField = value;
                    }
                }
            }
            
            /// <summary>
            /// An optional TokenInfo. When present, its own two DateTime members are required, so a
            /// token element missing either time fails the whole read.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
            public AuthorizationWebService.TokenInfo TokenInfo {
                get {
                    return this.TokenInfoField;
                }
                set {
                    if ((object.ReferenceEquals(this.TokenInfoField, value) != true)) {
                        this.TokenInfoField = value;
                    }
                }
            }
            
            /// <summary>
            /// Back-link to the user holding this access. UserProxy.Accesses can hold this same
            /// object, which makes a cycle if both sides are set locally.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
            public AuthorizationWebService.UserProxy User {
                get {
                    return this.UserField;
                }
                set {
                    if ((object.ReferenceEquals(this.UserField, value) != true)) {
                        this.UserField = value;
                    }
                }
            }
            
            /// <summary>
            /// Back-link to the licence. LicenceProxy.Accesses can point here again.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
            public AuthorizationWebService.LicenceProxy Licence {
                get {
                    return this.LicenceField;
                }
                set {
                    if ((object.ReferenceEquals(this.LicenceField, value) != true)) {
                        this.LicenceField = value;
                    }
                }
            }
            
            /// <summary>
            /// Roles granted by this access, omitted when null. An empty array reads back as empty,
            /// not null.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
            public AuthorizationWebService.RoleProxy[] Roles {
                get {
                    return this.RolesField;
                }
                set {
                    if ((object.ReferenceEquals(this.RolesField, value) != true)) {
                        this.RolesField = value;
                    }
                }
            }
            
            /// <summary>
            /// An array of ContextProxy under the member name exactly as spelled. Renaming the
            /// property would rename the element and stop it matching the service.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
            public AuthorizationWebService.ContextProxy[] DisctinctIconizedContexts {
                get {
                    return this.DisctinctIconizedContextsField;
                }
                set {
                    if ((object.ReferenceEquals(this.DisctinctIconizedContextsField, value) != true)) {
                        this.DisctinctIconizedContextsField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// A user record that mixes identity strings, password-related strings, counters, state
        /// flags, dates and links to accesses and administered licences. Only Id and the
        /// value-typed members are required. Every string and array is omitted when null.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="UserProxy", Namespace="http://telrovo.pl/wk.borg/")]
        public class UserProxy : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Round-trip holder for unmatched user elements.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private long IdField;
            
            private string UserProfileField;
            
            private string FirstNameField;
            
            private string LastNameField;
            
            private string EmailField;
            
            private string HashedPasswordField;
            
            private string PasswordField;
            
            private string PasswordConfirmationField;
            
            private string SaltField;
            
            private int LogOnFailedCountField;
            
            private string ChangeEmailToField;
            
            private bool WantToRetrievePasswordField;
            
            private bool EnabledField;
            
            private bool RegistrationRequiredField;
            
            private bool DeletedField;
            
            private bool DeletePendingField;
            
            private System.Nullable<System.DateTime> DeleteDeadlineField;
            
            private System.Nullable<System.DateTime> PartiallyRegisteredDateField;
            
            private bool IsAnonymousField;
            
            private bool CanChangePasswordField;
            
            private AuthorizationWebService.AccessProxy[] AccessesField;
            
            private AuthorizationWebService.LicenceProxy[] ClientsAdministratedField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Required, and written first, followed alphabetically by UserProfile from the same
            /// default order group.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public long Id {
                get {
                    return this.IdField;
                }
                set {
                    if ((this.IdField.Equals(value) != true)) {
                        this.IdField = value;
                    }
                }
            }
            
            /// <summary>
            /// A single string, unlike ClientProxy.ClientProfile, which is an array of KeyValue
            /// pairs. Its content is opaque to this class.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
            public string UserProfile {
                get {
                    return this.UserProfileField;
                }
                set {
                    if ((object.ReferenceEquals(this.UserProfileField, value) != true)) {
                        this.UserProfileField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
            public string FirstName {
                get {
                    return this.FirstNameField;
                }
                set {
                    if ((object.ReferenceEquals(this.FirstNameField, value) != true)) {
                        this.FirstNameField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
            public string LastName {
                get {
                    return this.LastNameField;
                }
                set {
                    if ((object.ReferenceEquals(this.LastNameField, value) != true)) {
                        this.LastNameField = value;
                    }
                }
            }
            
            /// <summary>
            /// Optional, so a user without an email simply omits the element. Nothing here
            /// validates the format.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
            public string Email {
                get {
                    return this.EmailField;
                }
                set {
                    if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                        this.EmailField = value;
                    }
                }
            }
            
            /// <summary>
            /// HashedPassword, Password, PasswordConfirmation and Salt (Order 5 to 8) are ordinary
            /// optional strings. Whatever they hold is serialized like any other member, and each
            /// is left out only when null. Nothing in this class compares Password with
            /// PasswordConfirmation or derives the hash.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
            public string HashedPassword {
                get {
                    return this.HashedPasswordField;
                }
                set {
                    if ((object.ReferenceEquals(this.HashedPasswordField, value) != true)) {
                        this.HashedPasswordField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
            public string Password {
                get {
                    return this.PasswordField;
                }
                set {
                    if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                        this.PasswordField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
            public string PasswordConfirmation {
                get {
                    return this.PasswordConfirmationField;
                }
                set {
                    if ((object.ReferenceEquals(this.PasswordConfirmationField, value) != true)) {
                        this.PasswordConfirmationField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
            public string Salt {
                get {
                    return this.SaltField;
                }
                set {
                    if ((object.ReferenceEquals(this.SaltField, value) != true)) {
                        this.SaltField = value;
                    }
                }
            }
            
            /// <summary>
            /// An int that is always written. The class neither increments it nor resets it.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
            public int LogOnFailedCount {
                get {
                    return this.LogOnFailedCountField;
                }
                set {
                    if ((this.LogOnFailedCountField.Equals(value) != true)) {
                        this.LogOnFailedCountField = value;
                    }
                }
            }
            
            /// <summary>
            /// An optional string, omitted when null, and independent of Email. Nothing here
            /// applies it to Email.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
            public string ChangeEmailTo {
                get {
                    return this.ChangeEmailToField;
                }
                set {
                    if ((object.ReferenceEquals(this.ChangeEmailToField, value) != true)) {
                        this.ChangeEmailToField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
            public bool WantToRetrievePassword {
                get {
                    return this.WantToRetrievePasswordField;
                }
                set {
                    if ((this.WantToRetrievePasswordField.Equals(value) != true)) {
                        this.WantToRetrievePasswordField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
            public bool Enabled {
                get {
                    return this.EnabledField;
                }
                set {
                    if ((this.EnabledField.Equals(value) != true)) {
                        this.EnabledField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
            public bool RegistrationRequired {
                get {
                    return this.RegistrationRequiredField;
                }
                set {
                    if ((this.RegistrationRequiredField.Equals(value) != true)) {
                        this.RegistrationRequiredField = value;
                    }
                }
            }
            
            /// <summary>
            /// Deleted, DeletePending and DeleteDeadline are stored separately. Setting one changes
            /// neither of the others, so a user can arrive with any combination of them.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=14)]
            public bool Deleted {
                get {
                    return this.DeletedField;
                }
                set {
                    if ((this.DeletedField.Equals(value) != true)) {
                        this.DeletedField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=15)]
            public bool DeletePending {
                get {
                    return this.DeletePendingField;
                }
                set {
                    if ((this.DeletePendingField.Equals(value) != true)) {
                        this.DeletePendingField = value;
                    }
                }
            }
            
            /// <summary>
            /// Nullable and required: null is written as nil, and a reply must contain the element.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=16)]
            public System.Nullable<System.DateTime> DeleteDeadline {
                get {
                    return this.DeleteDeadlineField;
                }
                set {
                    if ((this.DeleteDeadlineField.Equals(value) != true)) {
                        this.DeleteDeadlineField = value;
                    }
                }
            }
            
            /// <summary>
            /// Same nil rule as DeleteDeadline. Nothing here ties it to RegistrationRequired.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=17)]
            public System.Nullable<System.DateTime> PartiallyRegisteredDate {
                get {
                    return this.PartiallyRegisteredDateField;
                }
                set {
                    if ((this.PartiallyRegisteredDateField.Equals(value) != true)) {
                        this.PartiallyRegisteredDateField = value;
                    }
                }
            }
            
            /// <summary>
            /// A required flag like the rest, written even when false.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=18)]
            public bool IsAnonymous {
                get {
                    return this.IsAnonymousField;
                }
                set {
                    if ((this.IsAnonymousField.Equals(value) != true)) {
                        this.IsAnonymousField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=19)]
            public bool CanChangePassword {
                get {
                    return this.CanChangePasswordField;
                }
                set {
                    if ((this.CanChangePasswordField.Equals(value) != true)) {
                        this.CanChangePasswordField = value;
                    }
                }
            }
            
            /// <summary>
            /// This user's accesses, omitted when null. Each AccessProxy.User can point back to
            /// this object.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=20)]
            public AuthorizationWebService.AccessProxy[] Accesses {
                get {
                    return this.AccessesField;
                }
                set {
                    if ((object.ReferenceEquals(this.AccessesField, value) != true)) {
                        this.AccessesField = value;
                    }
                }
            }
            
            /// <summary>
            /// Elements are LicenceProxy, not ClientProxy. The client behind each one is reachable
            /// through that licence's Client member when the service includes it.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=21)]
            public AuthorizationWebService.LicenceProxy[] ClientsAdministrated {
                get {
                    return this.ClientsAdministratedField;
                }
                set {
                    if ((object.ReferenceEquals(this.ClientsAdministratedField, value) != true)) {
                        this.ClientsAdministratedField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// A context record with a required Id, an optional path and icon, a required nullable
        /// external Guid and type, and optional links to a product and roles. The Roles member
        /// links back to RoleProxy, which links to contexts again.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ContextProxy", Namespace="http://telrovo.pl/wk.borg/")]
        public class ContextProxy : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Round-trip holder for unmatched context elements.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private long IdField;
            
            private string ContextPathField;
            
            private byte[] IconField;
            
            private System.Nullable<System.Guid> ExternalIdField;
            
            private System.Nullable<AuthorizationWebService.ContextType> TypeField;
            
            private AuthorizationWebService.ProductProxy ProductField;
            
            private AuthorizationWebService.RoleProxy[] RolesField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Required and alone in the default order group, so it is written first.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public long Id {
                get {
                    return this.IdField;
                }
                set {
                    if ((this.IdField.Equals(value) != true)) {
                        this.IdField = value;
                    }
                }
            }
            
            /// <summary>
            /// Order=1, so it follows Id directly. The request bodies take contextPath as a bare
            /// string, and nothing in this file matches those strings to ContextProxy objects.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
            public string ContextPath {
                get {
                    return this.ContextPathField;
                }
                set {
                    if ((object.ReferenceEquals(this.ContextPathField, value) != true)) {
                        this.ContextPathField = value;
                    }
                }
            }
            
            /// <summary>
            /// Base64-encoded on the wire. It is omitted when null, and an empty array is sent as
            /// an empty element.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
            public byte[] Icon {
                get {
                    return this.IconField;
                }
                set {
                    if ((object.ReferenceEquals(this.IconField, value) != true)) {
                        this.IconField = value;
                    }
                }
            }
            
            /// <summary>
            /// A required nullable Guid: a missing value is written as nil. Guid.Empty is a value,
            /// not null, so it is written as an ordinary Guid.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
            public System.Nullable<System.Guid> ExternalId {
                get {
                    return this.ExternalIdField;
                }
                set {
                    if ((this.ExternalIdField.Equals(value) != true)) {
                        this.ExternalIdField = value;
                    }
                }
            }
            
            /// <summary>
            /// Required nullable enum. Null goes out as nil, and a value goes out by name, such as
            /// Document for 2. Unlike a plain ContextType member, an unset value is not silently
            /// sent as Packet (0).
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
            public System.Nullable<AuthorizationWebService.ContextType> Type {
                get {
                    return this.TypeField;
                }
                set {
                    // Nullable<ContextType>.Equals compares the underlying enum values, and two
                    // empty values count as equal.
                    if ((this.TypeField.Equals(value) != true)) {
                        this.TypeField = value;
                    }
                }
            }
            
            /// <summary>
            /// Back-link to the product. ProductProxy.Contexts can contain this same context.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
            public AuthorizationWebService.ProductProxy Product {
                get {
                    return this.ProductField;
                }
                set {
                    if ((object.ReferenceEquals(this.ProductField, value) != true)) {
                        this.ProductField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
            public AuthorizationWebService.RoleProxy[] Roles {
                get {
                    return this.RolesField;
                }
                set {
                    if ((object.ReferenceEquals(this.RolesField, value) != true)) {
                        this.RolesField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// Token timing data nested in AccessProxy, with two required DateTime members and nothing
        /// else.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="TokenInfo", Namespace="http://telrovo.pl/wk.borg/")]
        public class TokenInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Round-trip holder for unmatched token elements.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private System.DateTime CreationTimeField;
            
            private System.DateTime ExpirationTimeField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// Neither time has an Order, so both fall in the default group and are written
            /// alphabetically: CreationTime, then ExpirationTime. Each is non-nullable, so an unset
            /// time goes out as DateTime.MinValue. Nothing checks that expiration follows creation.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public System.DateTime CreationTime {
                get {
                    return this.CreationTimeField;
                }
                set {
                    if ((this.CreationTimeField.Equals(value) != true)) {
                        this.CreationTimeField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
            public System.DateTime ExpirationTime {
                get {
                    return this.ExpirationTimeField;
                }
                set {
                    if ((this.ExpirationTimeField.Equals(value) != true)) {
                        this.ExpirationTimeField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// A string pair used as the element type of ClientProxy.ClientProfile. Both members are
        /// optional and have no Order, so they are written alphabetically as key then value, and
        /// either may be missing.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="KeyValue", Namespace="http://telrovo.pl/wk.borg/")]
        public class KeyValue : object, global::System.Runtime.Serialization.IExtensibleDataObject {
            
            /// <summary>
            /// Round-trip holder for unmatched pair elements.
            /// </summary>
            private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
            
            private string keyField;
            
            private string valueField;
            
            public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }
            
            /// <summary>
            /// The lower-case property names are the element names on the wire. Capitalising them
            /// would change the contract.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
            public string key {
                get {
                    return this.keyField;
                }
                set {
                    if ((object.ReferenceEquals(this.keyField, value) != true)) {
                        this.keyField = value;
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
            public string value {
                get {
                    return this.valueField;
                }
                set {
                    // Inside this setter, value is the setter's implicit parameter, not the
                    // property. The comparison is therefore between the stored field and the
                    // incoming string, and the property getter is not called.
                    if ((object.ReferenceEquals(this.valueField, value) != true)) {
                        this.valueField = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// An unwrapped message contract. WCF adds no wrapper element of its own, so Body is
        /// written directly as the SOAP body's child. MessageBodyMember names that child
        /// GetLicenceInfo in the service namespace, and the body's fields become its children.
        /// Every other request and response class below follows this same two-level pattern for its
        /// operation.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetLicenceInfoRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetLicenceInfo", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetLicenceInfoRequestBody Body;
            
            /// <summary>
            /// Leaves Body null. The client method assigns a fresh body right after construction,
            /// and a message sent with a null Body would carry no parameters.
            /// </summary>
            public GetLicenceInfoRequest() {
            }
            
            public GetLicenceInfoRequest(AuthorizationWebService.GetLicenceInfoRequestBody Body) {
                this.Body = Body;
            }
        }
        
        /// <summary>
        /// The DataContract sets only a namespace. The element name comes from the enclosing
        /// MessageBodyMember, so the class name never appears on the wire.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetLicenceInfoRequestBody {
            
            /// <summary>
            /// Omitted when null, so a null session id reaches the service as a body with no
            /// sessionId element at all.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            public GetLicenceInfoRequestBody() {
            }
            
            public GetLicenceInfoRequestBody(string sessionId) {
                this.sessionId = sessionId;
            }
        }
        
        /// <summary>
        /// Reply wrapper. Its single body element must be named GetLicenceInfoResponse in the
        /// service namespace to be recognised.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetLicenceInfoResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetLicenceInfoResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetLicenceInfoResponseBody Body;
            
            public GetLicenceInfoResponse() {
            }
            
            public GetLicenceInfoResponse(AuthorizationWebService.GetLicenceInfoResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetLicenceInfoResponseBody {
            
            /// <summary>
            /// Null when the reply omits the element. GetLicenceInfo returns that null to its
            /// caller unchanged.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.LicenceProxy GetLicenceInfoResult;
            
            public GetLicenceInfoResponseBody() {
            }
            
            public GetLicenceInfoResponseBody(AuthorizationWebService.LicenceProxy GetLicenceInfoResult) {
                this.GetLicenceInfoResult = GetLicenceInfoResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for HasAccess. The body element is named HasAccess and carries a session
        /// id and a context path.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class HasAccessRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="HasAccess", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.HasAccessRequestBody Body;
            
            public HasAccessRequest() {
            }
            
            public HasAccessRequest(AuthorizationWebService.HasAccessRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class HasAccessRequestBody {
            
            /// <summary>
            /// Order=0 writes sessionId first. Either field is dropped from the message when null.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            /// <summary>
            /// Order=1, written after sessionId. A null path means the element is absent, not
            /// empty.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
            public string contextPath;
            
            public HasAccessRequestBody() {
            }
            
            public HasAccessRequestBody(string sessionId, string contextPath) {
                this.sessionId = sessionId;
                this.contextPath = contextPath;
            }
        }
        
        /// <summary>
        /// Reply wrapper for HasAccess. Its body element is named HasAccessResponse.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class HasAccessResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="HasAccessResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.HasAccessResponseBody Body;
            
            public HasAccessResponse() {
            }
            
            public HasAccessResponse(AuthorizationWebService.HasAccessResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class HasAccessResponseBody {
            
            /// <summary>
            /// EmitDefaultValue is left at true here because AccessStatus is a value type, and
            /// AccessGranted is its zero value. With EmitDefaultValue false, a granted result would
            /// be dropped from the output. The member is not IsRequired, so a reply missing this
            /// element reads as 0, which is AccessGranted. A body made with the parameterless
            /// constructor holds AccessGranted too.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(Order=0)]
            public AuthorizationWebService.AccessStatus HasAccessResult;
            
            public HasAccessResponseBody() {
            }
            
            public HasAccessResponseBody(AuthorizationWebService.AccessStatus HasAccessResult) {
                this.HasAccessResult = HasAccessResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for UserHasAccess, which adds a user id to the session id and context
        /// path of HasAccess.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class UserHasAccessRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="UserHasAccess", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.UserHasAccessRequestBody Body;
            
            public UserHasAccessRequest() {
            }
            
            public UserHasAccessRequest(AuthorizationWebService.UserHasAccessRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class UserHasAccessRequestBody {
            
            /// <summary>
            /// Order 0 to 2 fix the sequence sessionId, userId, contextPath. userId is a string
            /// here, while UserProxy.Id is a long, so the caller converts it.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
            public string userId;
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
            public string contextPath;
            
            public UserHasAccessRequestBody() {
            }
            
            public UserHasAccessRequestBody(string sessionId, string userId, string contextPath) {
                this.sessionId = sessionId;
                this.userId = userId;
                this.contextPath = contextPath;
            }
        }
        
        /// <summary>
        /// Reply wrapper whose body element is UserHasAccessResponse.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class UserHasAccessResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="UserHasAccessResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.UserHasAccessResponseBody Body;
            
            public UserHasAccessResponse() {
            }
            
            public UserHasAccessResponse(AuthorizationWebService.UserHasAccessResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class UserHasAccessResponseBody {
            
            /// <summary>
            /// The same zero-default case as HasAccessResult. A missing element or a
            /// parameterless-constructed body yields AccessGranted, because the member is neither
            /// required nor defaulted to anything else.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(Order=0)]
            public AuthorizationWebService.AccessStatus UserHasAccessResult;
            
            public UserHasAccessResponseBody() {
            }
            
            public UserHasAccessResponseBody(AuthorizationWebService.AccessStatus UserHasAccessResult) {
                this.UserHasAccessResult = UserHasAccessResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetUserBySessionId, with the session id as the only parameter.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserBySessionIdRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserBySessionId", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserBySessionIdRequestBody Body;
            
            public GetUserBySessionIdRequest() {
            }
            
            public GetUserBySessionIdRequest(AuthorizationWebService.GetUserBySessionIdRequestBody Body) {
                this.Body = Body;
            }
        }
        
        /// <summary>
        /// A single optional field, so a null session id produces an empty GetUserBySessionId
        /// element.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserBySessionIdRequestBody {
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            public GetUserBySessionIdRequestBody() {
            }
            
            public GetUserBySessionIdRequestBody(string sessionId) {
                this.sessionId = sessionId;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserBySessionIdResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserBySessionIdResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserBySessionIdResponseBody Body;
            
            public GetUserBySessionIdResponse() {
            }
            
            public GetUserBySessionIdResponse(AuthorizationWebService.GetUserBySessionIdResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserBySessionIdResponseBody {
            
            /// <summary>
            /// A single UserProxy, or null when the reply omits it. The public method returns it
            /// unchanged.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.UserProxy GetUserBySessionIdResult;
            
            public GetUserBySessionIdResponseBody() {
            }
            
            public GetUserBySessionIdResponseBody(AuthorizationWebService.UserProxy GetUserBySessionIdResult) {
                this.GetUserBySessionIdResult = GetUserBySessionIdResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetUsersWithContext: a session id plus a context path, in that
        /// order.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUsersWithContextRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUsersWithContext", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUsersWithContextRequestBody Body;
            
            public GetUsersWithContextRequest() {
            }
            
            public GetUsersWithContextRequest(AuthorizationWebService.GetUsersWithContextRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUsersWithContextRequestBody {
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
            public string contextPath;
            
            public GetUsersWithContextRequestBody() {
            }
            
            public GetUsersWithContextRequestBody(string sessionId, string contextPath) {
                this.sessionId = sessionId;
                this.contextPath = contextPath;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUsersWithContextResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUsersWithContextResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUsersWithContextResponseBody Body;
            
            public GetUsersWithContextResponse() {
            }
            
            public GetUsersWithContextResponse(AuthorizationWebService.GetUsersWithContextResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUsersWithContextResponseBody {
            
            /// <summary>
            /// An array of UserProxy. Null means the element was absent, while an empty element
            /// gives a zero-length array, so callers see two different shapes for "no users".
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.UserProxy[] GetUsersWithContextResult;
            
            public GetUsersWithContextResponseBody() {
            }
            
            public GetUsersWithContextResponseBody(AuthorizationWebService.UserProxy[] GetUsersWithContextResult) {
                this.GetUsersWithContextResult = GetUsersWithContextResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetAllProducts, with only a session id.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetAllProductsRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetAllProducts", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetAllProductsRequestBody Body;
            
            public GetAllProductsRequest() {
            }
            
            public GetAllProductsRequest(AuthorizationWebService.GetAllProductsRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetAllProductsRequestBody {
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            public GetAllProductsRequestBody() {
            }
            
            public GetAllProductsRequestBody(string sessionId) {
                this.sessionId = sessionId;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetAllProductsResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetAllProductsResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetAllProductsResponseBody Body;
            
            public GetAllProductsResponse() {
            }
            
            public GetAllProductsResponse(AuthorizationWebService.GetAllProductsResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetAllProductsResponseBody {
            
            /// <summary>
            /// Null when absent, empty when the element has no children. Each ProductProxy inside
            /// carries the required members described on that class.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.ProductProxy[] GetAllProductsResult;
            
            public GetAllProductsResponseBody() {
            }
            
            public GetAllProductsResponseBody(AuthorizationWebService.ProductProxy[] GetAllProductsResult) {
                this.GetAllProductsResult = GetAllProductsResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetProductsUserHasAccessTo, with only a session id.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetProductsUserHasAccessToRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetProductsUserHasAccessTo", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetProductsUserHasAccessToRequestBody Body;
            
            public GetProductsUserHasAccessToRequest() {
            }
            
            public GetProductsUserHasAccessToRequest(AuthorizationWebService.GetProductsUserHasAccessToRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetProductsUserHasAccessToRequestBody {
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            public GetProductsUserHasAccessToRequestBody() {
            }
            
            public GetProductsUserHasAccessToRequestBody(string sessionId) {
                this.sessionId = sessionId;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetProductsUserHasAccessToResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetProductsUserHasAccessToResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetProductsUserHasAccessToResponseBody Body;
            
            public GetProductsUserHasAccessToResponse() {
            }
            
            public GetProductsUserHasAccessToResponse(AuthorizationWebService.GetProductsUserHasAccessToResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetProductsUserHasAccessToResponseBody {
            
            /// <summary>
            /// A ProductProxy array with the same null-versus-empty distinction as the other array
            /// results.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.ProductProxy[] GetProductsUserHasAccessToResult;
            
            public GetProductsUserHasAccessToResponseBody() {
            }
            
            public GetProductsUserHasAccessToResponseBody(AuthorizationWebService.ProductProxy[] GetProductsUserHasAccessToResult) {
                this.GetProductsUserHasAccessToResult = GetProductsUserHasAccessToResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetUserProducts. Unlike most operations here it takes an email and a
        /// password instead of a session id.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserProductsRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserProducts", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserProductsRequestBody Body;
            
            public GetUserProductsRequest() {
            }
            
            public GetUserProductsRequest(AuthorizationWebService.GetUserProductsRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserProductsRequestBody {
            
            /// <summary>
            /// userEmail at Order=0 and userPassword at Order=1 are sent as plain string elements
            /// inside the body. A null value leaves its element out.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string userEmail;
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
            public string userPassword;
            
            public GetUserProductsRequestBody() {
            }
            
            public GetUserProductsRequestBody(string userEmail, string userPassword) {
                this.userEmail = userEmail;
                this.userPassword = userPassword;
            }
        }
        
        /// <summary>
        /// Reply wrapper whose body element is GetUserProductsResponse.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserProductsResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserProductsResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserProductsResponseBody Body;
            
            public GetUserProductsResponse() {
            }
            
            public GetUserProductsResponse(AuthorizationWebService.GetUserProductsResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserProductsResponseBody {
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.ProductProxy[] GetUserProductsResult;
            
            public GetUserProductsResponseBody() {
            }
            
            public GetUserProductsResponseBody(AuthorizationWebService.ProductProxy[] GetUserProductsResult) {
                this.GetUserProductsResult = GetUserProductsResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetUserProductsBySessionId. It is the session-based counterpart of
        /// GetUserProducts and differs only in its parameter.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserProductsBySessionIdRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserProductsBySessionId", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserProductsBySessionIdRequestBody Body;
            
            public GetUserProductsBySessionIdRequest() {
            }
            
            public GetUserProductsBySessionIdRequest(AuthorizationWebService.GetUserProductsBySessionIdRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserProductsBySessionIdRequestBody {
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            public GetUserProductsBySessionIdRequestBody() {
            }
            
            public GetUserProductsBySessionIdRequestBody(string sessionId) {
                this.sessionId = sessionId;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserProductsBySessionIdResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserProductsBySessionIdResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserProductsBySessionIdResponseBody Body;
            
            public GetUserProductsBySessionIdResponse() {
            }
            
            public GetUserProductsBySessionIdResponse(AuthorizationWebService.GetUserProductsBySessionIdResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserProductsBySessionIdResponseBody {
            
            /// <summary>
            /// A ProductProxy array, or null when the element is absent.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.ProductProxy[] GetUserProductsBySessionIdResult;
            
            public GetUserProductsBySessionIdResponseBody() {
            }
            
            public GetUserProductsBySessionIdResponseBody(AuthorizationWebService.ProductProxy[] GetUserProductsBySessionIdResult) {
                this.GetUserProductsBySessionIdResult = GetUserProductsBySessionIdResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetUserProductVariations, which takes an email, a password and a
        /// product name.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserProductVariationsRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserProductVariations", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserProductVariationsRequestBody Body;
            
            public GetUserProductVariationsRequest() {
            }
            
            public GetUserProductVariationsRequest(AuthorizationWebService.GetUserProductVariationsRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserProductVariationsRequestBody {
            
            /// <summary>
            /// Order 0 to 2 give the sequence userEmail, userPassword, productName. Each is omitted
            /// when null.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string userEmail;
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
            public string userPassword;
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
            public string productName;
            
            public GetUserProductVariationsRequestBody() {
            }
            
            public GetUserProductVariationsRequestBody(string userEmail, string userPassword, string productName) {
                this.userEmail = userEmail;
                this.userPassword = userPassword;
                this.productName = productName;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetUserProductVariationsResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetUserProductVariationsResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetUserProductVariationsResponseBody Body;
            
            public GetUserProductVariationsResponse() {
            }
            
            public GetUserProductVariationsResponse(AuthorizationWebService.GetUserProductVariationsResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetUserProductVariationsResponseBody {
            
            /// <summary>
            /// A ProductProxy array, or null when absent. It has the same shape as the other
            /// product results.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.ProductProxy[] GetUserProductVariationsResult;
            
            public GetUserProductVariationsResponseBody() {
            }
            
            public GetUserProductVariationsResponseBody(AuthorizationWebService.ProductProxy[] GetUserProductVariationsResult) {
                this.GetUserProductVariationsResult = GetUserProductVariationsResult;
            }
        }
        
        /// <summary>
        /// Request wrapper for GetContextsOfUserICSProducts, with only a session id.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetContextsOfUserICSProductsRequest {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetContextsOfUserICSProducts", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetContextsOfUserICSProductsRequestBody Body;
            
            public GetContextsOfUserICSProductsRequest() {
            }
            
            public GetContextsOfUserICSProductsRequest(AuthorizationWebService.GetContextsOfUserICSProductsRequestBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetContextsOfUserICSProductsRequestBody {
            
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public string sessionId;
            
            public GetContextsOfUserICSProductsRequestBody() {
            }
            
            public GetContextsOfUserICSProductsRequestBody(string sessionId) {
                this.sessionId = sessionId;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
        public class GetContextsOfUserICSProductsResponse {
            
            [global::System.ServiceModel.MessageBodyMemberAttribute(Name="GetContextsOfUserICSProductsResponse", Namespace="http://telrovo.pl/wk.borg/", Order=0)]
            public AuthorizationWebService.GetContextsOfUserICSProductsResponseBody Body;
            
            public GetContextsOfUserICSProductsResponse() {
            }
            
            public GetContextsOfUserICSProductsResponse(AuthorizationWebService.GetContextsOfUserICSProductsResponseBody Body) {
                this.Body = Body;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://telrovo.pl/wk.borg/")]
        public class GetContextsOfUserICSProductsResponseBody {
            
            /// <summary>
            /// Typed as ProductProxy[] although the operation name mentions contexts. Any contexts
            /// in the reply can only arrive nested in each product's Contexts member.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
            public AuthorizationWebService.ProductProxy[] GetContextsOfUserICSProductsResult;
            
            public GetContextsOfUserICSProductsResponseBody() {
            }
            
            public GetContextsOfUserICSProductsResponseBody(AuthorizationWebService.ProductProxy[] GetContextsOfUserICSProductsResult) {
                this.GetContextsOfUserICSProductsResult = GetContextsOfUserICSProductsResult;
            }
        }
        
        /// <summary>
        /// The typed client. ClientBase manages the channel, and each operation appears twice: as
        /// an explicit interface member that takes and returns message objects, and as a public
        /// method that takes and returns plain values. Calls are synchronous and block until the
        /// reply arrives or the binding's timeout expires. After a communication failure the client
        /// can enter the Faulted state; it then has to be aborted, because Close throws, and a new
        /// client must be created for further calls.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        public class AuthorizationWebServiceSoapClient : System.ServiceModel.ClientBase<AuthorizationWebService.AuthorizationWebServiceSoap>, AuthorizationWebService.AuthorizationWebServiceSoap {
            
            /// <summary>
            /// Takes the endpoint from the application configuration whose contract is
            /// AuthorizationWebServiceSoap. ClientBase throws InvalidOperationException when no
            /// such endpoint exists or when more than one matches.
            /// </summary>
            public AuthorizationWebServiceSoapClient() {
            }
            
            /// <summary>
            /// Loads the endpoint element with this name from configuration, which selects the
            /// binding, address and behaviours.
            /// </summary>
            public AuthorizationWebServiceSoapClient(string endpointConfigurationName) : 
                    base(endpointConfigurationName) {
            }
            
            /// <summary>
            /// Uses the named configuration but replaces its address with the given string, which
            /// must parse as an absolute URI.
            /// </summary>
            public AuthorizationWebServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                    base(endpointConfigurationName, remoteAddress) {
            }
            
            /// <summary>
            /// Same as the string overload, but the address is already an EndpointAddress, so
            /// identity and headers can come with it.
            /// </summary>
            public AuthorizationWebServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                    base(endpointConfigurationName, remoteAddress) {
            }
            
            /// <summary>
            /// Needs no configuration file. The binding and address are supplied in code and must
            /// match what the service expects, such as a SOAP binding at the right URI.
            /// </summary>
            public AuthorizationWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                    base(binding, remoteAddress) {
            }
            
            /// <summary>
            /// The message-level operation. base.Channel creates the channel on first use and opens
            /// the client automatically if it is still Created. EditorBrowsable Advanced hides this
            /// overload from IntelliSense, leaving the string-based method as the visible one.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetLicenceInfoResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetLicenceInfo(AuthorizationWebService.GetLicenceInfoRequest request) {
                return base.Channel.GetLicenceInfo(request);
            }
            
            /// <summary>
            /// Packs the session id into a fresh request body, sends it through the explicit
            /// interface member and returns the licence from the reply. A null sessionId is sent as
            /// a missing element, not rejected here. Faults and transport errors surface as
            /// exceptions, not as a null result.
            /// </summary>
            public AuthorizationWebService.LicenceProxy GetLicenceInfo(string sessionId) {
                AuthorizationWebService.GetLicenceInfoRequest inValue = new AuthorizationWebService.GetLicenceInfoRequest();
                inValue.Body = new AuthorizationWebService.GetLicenceInfoRequestBody();
                inValue.Body.sessionId = sessionId;
                // The cast is required because the message-level GetLicenceInfo is an explicit
                // interface implementation. Without the interface type it cannot be called, and
                // the overload taking a string would be the only one visible.
                AuthorizationWebService.GetLicenceInfoResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetLicenceInfo(inValue);
                // If the reply carried no body element, Body is null and this line throws
                // NullReferenceException. A body without the result gives null instead.
                return retVal.Body.GetLicenceInfoResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.HasAccessResponse AuthorizationWebService.AuthorizationWebServiceSoap.HasAccess(AuthorizationWebService.HasAccessRequest request) {
                // Forwards the HasAccess message unchanged to the channel, with the same lazy
                // channel creation as GetLicenceInfo.
                return base.Channel.HasAccess(request);
            }
            
            /// <summary>
            /// Returns one of three AccessStatus values. SessionExpired is a distinct outcome,
            /// separate from AccessDenied. Both differ from an exception, which is how transport
            /// and SOAP faults arrive. As noted on HasAccessResponseBody, a reply that lacks the
            /// result element yields AccessGranted.
            /// </summary>
            public AuthorizationWebService.AccessStatus HasAccess(string sessionId, string contextPath) {
                AuthorizationWebService.HasAccessRequest inValue = new AuthorizationWebService.HasAccessRequest();
                inValue.Body = new AuthorizationWebService.HasAccessRequestBody();
                inValue.Body.sessionId = sessionId;
                inValue.Body.contextPath = contextPath;
                AuthorizationWebService.HasAccessResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).HasAccess(inValue);
                return retVal.Body.HasAccessResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.UserHasAccessResponse AuthorizationWebService.AuthorizationWebServiceSoap.UserHasAccess(AuthorizationWebService.UserHasAccessRequest request) {
                return base.Channel.UserHasAccess(request);
            }
            
            /// <summary>
            /// Same flow as HasAccess with an extra userId string placed between sessionId and
            /// contextPath. The argument order here matches the element order the body writes.
            /// </summary>
            public AuthorizationWebService.AccessStatus UserHasAccess(string sessionId, string userId, string contextPath) {
                AuthorizationWebService.UserHasAccessRequest inValue = new AuthorizationWebService.UserHasAccessRequest();
                inValue.Body = new AuthorizationWebService.UserHasAccessRequestBody();
                inValue.Body.sessionId = sessionId;
                inValue.Body.userId = userId;
                inValue.Body.contextPath = contextPath;
                AuthorizationWebService.UserHasAccessResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).UserHasAccess(inValue);
                return retVal.Body.UserHasAccessResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetUserBySessionIdResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetUserBySessionId(AuthorizationWebService.GetUserBySessionIdRequest request) {
                return base.Channel.GetUserBySessionId(request);
            }
            
            /// <summary>
            /// Returns the UserProxy for the session, or null when the reply omits it. A user's
            /// Accesses array, if present, may link back to the same UserProxy through each
            /// access's User member.
            /// </summary>
            public AuthorizationWebService.UserProxy GetUserBySessionId(string sessionId) {
                AuthorizationWebService.GetUserBySessionIdRequest inValue = new AuthorizationWebService.GetUserBySessionIdRequest();
                inValue.Body = new AuthorizationWebService.GetUserBySessionIdRequestBody();
                inValue.Body.sessionId = sessionId;
                AuthorizationWebService.GetUserBySessionIdResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetUserBySessionId(inValue);
                return retVal.Body.GetUserBySessionIdResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetUsersWithContextResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetUsersWithContext(AuthorizationWebService.GetUsersWithContextRequest request) {
                return base.Channel.GetUsersWithContext(request);
            }
            
            /// <summary>
            /// Sends a session id and a context path, and returns the user array exactly as read:
            /// null when the element was absent, possibly empty otherwise.
            /// </summary>
            public AuthorizationWebService.UserProxy[] GetUsersWithContext(string sessionId, string contextPath) {
                AuthorizationWebService.GetUsersWithContextRequest inValue = new AuthorizationWebService.GetUsersWithContextRequest();
                inValue.Body = new AuthorizationWebService.GetUsersWithContextRequestBody();
                inValue.Body.sessionId = sessionId;
                inValue.Body.contextPath = contextPath;
                AuthorizationWebService.GetUsersWithContextResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetUsersWithContext(inValue);
                return retVal.Body.GetUsersWithContextResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetAllProductsResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetAllProducts(AuthorizationWebService.GetAllProductsRequest request) {
                return base.Channel.GetAllProducts(request);
            }
            
            /// <summary>
            /// Only the session id goes out, and the reply's product array is returned unchanged,
            /// with null for an absent element.
            /// </summary>
            public AuthorizationWebService.ProductProxy[] GetAllProducts(string sessionId) {
                AuthorizationWebService.GetAllProductsRequest inValue = new AuthorizationWebService.GetAllProductsRequest();
                inValue.Body = new AuthorizationWebService.GetAllProductsRequestBody();
                inValue.Body.sessionId = sessionId;
                AuthorizationWebService.GetAllProductsResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetAllProducts(inValue);
                return retVal.Body.GetAllProductsResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetProductsUserHasAccessToResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetProductsUserHasAccessTo(AuthorizationWebService.GetProductsUserHasAccessToRequest request) {
                return base.Channel.GetProductsUserHasAccessTo(request);
            }
            
            /// <summary>
            /// Same single-parameter pattern as GetAllProducts, but it calls the
            /// GetProductsUserHasAccessTo operation and reads its own result field.
            /// </summary>
            public AuthorizationWebService.ProductProxy[] GetProductsUserHasAccessTo(string sessionId) {
                AuthorizationWebService.GetProductsUserHasAccessToRequest inValue = new AuthorizationWebService.GetProductsUserHasAccessToRequest();
                inValue.Body = new AuthorizationWebService.GetProductsUserHasAccessToRequestBody();
                inValue.Body.sessionId = sessionId;
                AuthorizationWebService.GetProductsUserHasAccessToResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetProductsUserHasAccessTo(inValue);
                return retVal.Body.GetProductsUserHasAccessToResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetUserProductsResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetUserProducts(AuthorizationWebService.GetUserProductsRequest request) {
                return base.Channel.GetUserProducts(request);
            }
            
            /// <summary>
            /// Sends the email and password as body elements and returns the product array. Unlike
            /// the session-based calls, no session id is involved, so the result depends only on
            /// these credentials as the service checks them.
            /// </summary>
            public AuthorizationWebService.ProductProxy[] GetUserProducts(string userEmail, string userPassword) {
                AuthorizationWebService.GetUserProductsRequest inValue = new AuthorizationWebService.GetUserProductsRequest();
                inValue.Body = new AuthorizationWebService.GetUserProductsRequestBody();
                inValue.Body.userEmail = userEmail;
                inValue.Body.userPassword = userPassword;
                AuthorizationWebService.GetUserProductsResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetUserProducts(inValue);
                return retVal.Body.GetUserProductsResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetUserProductsBySessionIdResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetUserProductsBySessionId(AuthorizationWebService.GetUserProductsBySessionIdRequest request) {
                return base.Channel.GetUserProductsBySessionId(request);
            }
            
            /// <summary>
            /// The session-based form of GetUserProducts. It builds its own request type, so the
            /// two operations share no message objects.
            /// </summary>
            public AuthorizationWebService.ProductProxy[] GetUserProductsBySessionId(string sessionId) {
                AuthorizationWebService.GetUserProductsBySessionIdRequest inValue = new AuthorizationWebService.GetUserProductsBySessionIdRequest();
                inValue.Body = new AuthorizationWebService.GetUserProductsBySessionIdRequestBody();
                inValue.Body.sessionId = sessionId;
                AuthorizationWebService.GetUserProductsBySessionIdResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetUserProductsBySessionId(inValue);
                return retVal.Body.GetUserProductsBySessionIdResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetUserProductVariationsResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetUserProductVariations(AuthorizationWebService.GetUserProductVariationsRequest request) {
                return base.Channel.GetUserProductVariations(request);
            }
            
            /// <summary>
            /// Three strings, in the element order userEmail, userPassword, productName. A null
            /// productName is omitted from the message instead of being sent as empty.
            /// </summary>
            public AuthorizationWebService.ProductProxy[] GetUserProductVariations(string userEmail, string userPassword, string productName) {
                AuthorizationWebService.GetUserProductVariationsRequest inValue = new AuthorizationWebService.GetUserProductVariationsRequest();
                inValue.Body = new AuthorizationWebService.GetUserProductVariationsRequestBody();
                inValue.Body.userEmail = userEmail;
                inValue.Body.userPassword = userPassword;
                inValue.Body.productName = productName;
                AuthorizationWebService.GetUserProductVariationsResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetUserProductVariations(inValue);
                return retVal.Body.GetUserProductVariationsResult;
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            AuthorizationWebService.GetContextsOfUserICSProductsResponse AuthorizationWebService.AuthorizationWebServiceSoap.GetContextsOfUserICSProducts(AuthorizationWebService.GetContextsOfUserICSProductsRequest request) {
                return base.Channel.GetContextsOfUserICSProducts(request);
            }
            
            /// <summary>
            /// Sends only the session id and returns ProductProxy[], whose Contexts members carry
            /// any context data the service includes.
            /// </summary>
            public AuthorizationWebService.ProductProxy[] GetContextsOfUserICSProducts(string sessionId) {
                AuthorizationWebService.GetContextsOfUserICSProductsRequest inValue = new AuthorizationWebService.GetContextsOfUserICSProductsRequest();
                inValue.Body = new AuthorizationWebService.GetContextsOfUserICSProductsRequestBody();
                inValue.Body.sessionId = sessionId;
                AuthorizationWebService.GetContextsOfUserICSProductsResponse retVal = ((AuthorizationWebService.AuthorizationWebServiceSoap)(this)).GetContextsOfUserICSProducts(inValue);
                return retVal.Body.GetContextsOfUserICSProductsResult;
            }
        }
        
        /// <summary>
        /// Three outcomes of the access checks. Each EnumMember has no Value, so the member name is
        /// written on the wire: AccessDenied is sent as the text AccessDenied, not the number 1.
        /// Renaming a member breaks matching, while its number matters only inside this process.
        /// Zero is AccessGranted, so an uninitialised AccessStatus field means granted.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="AccessStatus", Namespace="http://telrovo.pl/wk.borg/")]
        public enum AccessStatus : int {
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            AccessGranted = 0,
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            AccessDenied = 1,
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            SessionExpired = 2,
        }
        
        /// <summary>
        /// ConfigurationName is what the contract attribute of a configuration endpoint must match
        /// for the name-based client constructors to find it. The Namespace matches the data
        /// contracts, so every message and type lives in one XML namespace.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://telrovo.pl/wk.borg/", ConfigurationName="AuthorizationWebServiceSoap")]
        public interface AuthorizationWebServiceSoap {
            
            /// <summary>
            /// Action is the service namespace followed by the operation name, and is sent as the
            /// SOAP action header. ReplyAction "*" accepts a reply whatever action it carries.
            /// Every other operation in this interface follows the same pattern with its own name.
            /// </summary>
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetLicenceInfo", ReplyAction="*")]
            AuthorizationWebService.GetLicenceInfoResponse GetLicenceInfo(AuthorizationWebService.GetLicenceInfoRequest request);
            
            /// <summary>
            /// The SOAP action for HasAccess is built the same way. Renaming the C# method has no
            /// effect on it, because the explicit Action string fixes what is sent.
            /// </summary>
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/HasAccess", ReplyAction="*")]
            AuthorizationWebService.HasAccessResponse HasAccess(AuthorizationWebService.HasAccessRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/UserHasAccess", ReplyAction="*")]
            AuthorizationWebService.UserHasAccessResponse UserHasAccess(AuthorizationWebService.UserHasAccessRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetUserBySessionId", ReplyAction="*")]
            AuthorizationWebService.GetUserBySessionIdResponse GetUserBySessionId(AuthorizationWebService.GetUserBySessionIdRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetUsersWithContext", ReplyAction="*")]
            AuthorizationWebService.GetUsersWithContextResponse GetUsersWithContext(AuthorizationWebService.GetUsersWithContextRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetAllProducts", ReplyAction="*")]
            AuthorizationWebService.GetAllProductsResponse GetAllProducts(AuthorizationWebService.GetAllProductsRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetProductsUserHasAccessTo", ReplyAction="*")]
            AuthorizationWebService.GetProductsUserHasAccessToResponse GetProductsUserHasAccessTo(AuthorizationWebService.GetProductsUserHasAccessToRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetUserProducts", ReplyAction="*")]
            AuthorizationWebService.GetUserProductsResponse GetUserProducts(AuthorizationWebService.GetUserProductsRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetUserProductsBySessionId", ReplyAction="*")]
            AuthorizationWebService.GetUserProductsBySessionIdResponse GetUserProductsBySessionId(AuthorizationWebService.GetUserProductsBySessionIdRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetUserProductVariations", ReplyAction="*")]
            AuthorizationWebService.GetUserProductVariationsResponse GetUserProductVariations(AuthorizationWebService.GetUserProductVariationsRequest request);
            
            [global::System.ServiceModel.OperationContractAttribute(Action="http://telrovo.pl/wk.borg/GetContextsOfUserICSProducts", ReplyAction="*")]
            AuthorizationWebService.GetContextsOfUserICSProductsResponse GetContextsOfUserICSProducts(AuthorizationWebService.GetContextsOfUserICSProductsRequest request);
        }
        
        /// <summary>
        /// Context kind, used only through ContextProxy.Type as a nullable. Values travel by name,
        /// such as Publication, not by number. Packet is 0, so only a non-nullable field of this
        /// type would default to it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="ContextType", Namespace="http://telrovo.pl/wk.borg/")]
        public enum ContextType : int {
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            Packet = 0,
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            Publication = 1,
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            Document = 2,
        }
        
        /// <summary>
        /// Origin of a licence, read through LicenceProxy.Origin, which is required. Names are
        /// sent, not numbers. Other is 0, so a locally created LicenceProxy reports Other until
        /// Origin is assigned.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [global::System.Runtime.Serialization.DataContractAttribute(Name="LicenceOrigin", Namespace="http://telrovo.pl/wk.borg/")]
        public enum LicenceOrigin : int {
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            Other = 0,
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            Borg = 1,
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            Sap = 2,
            
            [global::System.Runtime.Serialization.EnumMemberAttribute()]
            ProfInfo = 3,
        }
    }
}
