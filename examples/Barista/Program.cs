// Barista: the card library's one short example, used as a program that uses the library would.
// Puts the stand-in card of the card file on CardAndroid and registers that reader as the app
// does, adds the BeanHopper at the address and reads its status, then does what the words after
// the card file say and prints Barista's response:
//   read | block | unblock | topup <pence> | deduct <pence> | delete <product index>
//   | add <OID> <TYP> <PTYP> <expiry yyyy-mm-dd> | create-shell <MCRN> <expiry yyyy-mm-dd>
//   | remote [one of the changes above]
using System;
using System.Globalization;
using System.Linq;
using Android.Nfc;
using Selleno.Velrirel.Barista;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;
using Velrirel.Core.Android.APDU;
using APDU = Selleno.Velrirel.Core.APDU;
using StatusResponse = Selleno.Velrirel.Barista.Communications.StatusResponse;
using ProductId = Selleno.Velrirel.Barista.Communications.ProductId;
using CreateProduct = Selleno.Velrirel.Barista.Communications.CreateProduct;

CardAndroid.StaticInstance.AttachToTag(Tag.FromCardFile(args[1]));
if (!StatusResponse.Current.LocalCardReaders.Contains(CardAndroid.StaticInstance))
    StatusResponse.Current.LocalCardReaders.Add(CardAndroid.StaticInstance);
StatusResponse.Current.AddBeanHopperEntry(args[0]);
var status = BeanHopperCaller.Current.GetStatus();
Console.WriteLine($"BeanHopper {status.BeanHopperID}, version {status.Version}, {status.ISAMs.Count} ISAM(s)");

var remote = args[2] == "remote";
var words = args.Skip(remote ? 3 : 2).ToArray();
ISelfSerializing response;
PollForCardResponse read;
if (remote)
{
    // A remote client: it applies the APDUs Barista asks for on its own reader
    var reader = CardAndroid.StaticInstance;
    reader.Connect("", APDU.SHARE.Shared, APDU.PROTOCOL.Any);
    response = Processor.IdentifyITSOShell(new IdentifyCardRequest
    {
        APDUSet = APDUSet.Initial_DF_Min,
        APDUResponses = Processor.ApplyAPDUs(reader, InitialAPDULists.DesfireMinimal.APDUCommands)
    });
    response = Answer(response);
    read = (PollForCardResponse)response;
    if (words.Length > 0)
        response = Answer(Processor.ModifyCard(Change(read)));
    Processor.EndSession(new EndSessionRequest { SessionKey = read.SessionKey });
}
else
{
    read = Processor.PollForCard("", false);
    response = words.Length == 0 || words[0] == "read" ? read : Processor.ModifyCard(Change(read));
}
Print(response);
return 0;

ISelfSerializing Answer(ISelfSerializing result)
{
    while (result is ResponseRequiringContinue rrc && string.IsNullOrEmpty(rrc.RequiredMediaISRN))
        result = Processor.Continue(new ContinueRequest { SessionKey = rrc.SessionKey, APDUResponses = Processor.ApplyAPDUs(CardAndroid.StaticInstance, rrc.APDUCommands) });
    return result;
}

ModifyCardRequest Change(PollForCardResponse poll)
{
    var request = new ModifyCardRequest { SessionKey = poll.SessionKey };
    byte StoredValue() => Indexes(poll)[poll.ShellDetails.Products.FindIndex(x => x.TYP == 2)];
    DateTime Date(string text) => DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
    switch (words[0])
    {
        case "block":
        case "unblock":
            request.SetShellStatus = new SetShellStatus { Blocked = words[0] == "block" };
            break;
        case "topup":
            request.ModifyProducts.Add(new ModifySTRValue { ProductIndex = StoredValue(), IncrementSTRValue = uint.Parse(words[1]) });
            break;
        case "deduct":
            request.ModifyProducts.Add(new ModifySTRValue { ProductIndex = StoredValue(), DecrementSTRValue = uint.Parse(words[1]) });
            break;
        case "delete":
            request.DeleteProducts.Add(new ProductId { ProductIndex = byte.Parse(words[1]) });
            break;
        case "add":
            request.CreateProducts.Add(new CreateProduct { OID = ushort.Parse(words[1]), TYP = byte.Parse(words[2]), PTYP = byte.Parse(words[3]), ExpiryDate = Date(words[4]) });
            break;
        case "create-shell":
            // The shell that the poll offers for the blank card
            request.CreateShellOID = poll.ShellDetails.CardCapabilities.CreatableShells.First().OID;
            request.CreateShellMCRN = words[1];
            request.CreateShellExpiryDate = Date(words[2]);
            break;
    }
    return request;
}

// The directory index of each product shown, which ModifyCardRequest names products by
byte[] Indexes(PollForCardResponse poll)
{
    var session = StatusResponse.Current.Sessions.First(x => x.SessionKey == poll.SessionKey);
    return session.ParsedShell.Products.Where(x => x.ParsedIPE != null).Select(x => x.DirectoryIndex).ToArray();
}

void Print(ISelfSerializing result)
{
    if (result is ResponseRequiringContinue torn)
    {
        Console.WriteLine($"Present the card with ISRN {torn.RequiredMediaISRN} again. {torn.ProgressInfo}");
        return;
    }
    var poll = (PollForCardResponse)result;
    var shell = poll.ShellDetails;
    var indexes = shell.Products.Count > 0 ? Indexes(poll) : null;
    Console.WriteLine(shell.Blank ? "Blank card" : $"ISRN {shell.ISRN}{(shell.Blocked ? ", blocked" : "")}");
    for (var i = 0; i < shell.Products.Count; i++)
    {
        var product = shell.Products[i];
        var value = product.ProductDetails is TYP2ProductDetail typ2 ? $", value {typ2.STRValue / 100m:0.00}" : "";
        Console.WriteLine($"Product {indexes[i]}: OID {product.OID}, TYP {product.TYP}, PTYP {product.PTYP}, expires {product.ExpiryDate:yyyy-MM-dd}{value}");
    }
    foreach (var error in poll.Errors)
        Console.WriteLine("Error: " + error);
    foreach (var change in poll.ChangesList)
        Console.WriteLine("Change: " + change.ActionPerformed);
    foreach (var creatable in shell.CardCapabilities.CreatableShells)
        Console.WriteLine($"Creatable shell: IIN {creatable.IIN:X6}, OID {creatable.OID}");
}
