// Stand-in PLC (server PORT) and EMCommunication's OPC UA client (client URL), on node-opcua
const out = console.log, ua = require("node-opcua"), [mode, arg] = process.argv.slice(2);
console.log = console.error; // stdout: answers only

async function server()
{
    const s = new ua.OPCUAServer({ port: +arg });
    await s.start();
    const ns = s.engine.addressSpace.getOwnNamespace();
    for (const [n, dataType] of Object.entries({ NHEARTCHECKTIME: "Int32", NHEARTBEAT: "UInt16", BSTARTHEARTCHECK: "Boolean" }))
    {
        let v = new ua.Variant();
        ns.addVariable({ browseName: n, dataType,
            nodeId: "s=X_PLC_X2DVersion2_0_RESOURCE0__INSTANCE1_AUXILIARYLISTEN_COMMUNICATIONCHECK_" + n,
            value: { get: () => v, set: x => { v = x; out(n + "=" + x.value); return ua.StatusCodes.Good; } } });
    }
    out("listening");
}

async function client()
{
    const c = ua.OPCUAClient.create({ endpointMustExist: false }), session = c.connect(arg).then(() => c.createSession());
    const write = async (name, value) =>
    {
        const s = await session, nodeId = "ns=1;s=" + name, A = ua.AttributeIds;
        const dataType = (await s.read({ nodeId, attributeId: A.DataType })).value.value.value;
        return (await s.write({ nodeId, attributeId: A.Value, value: { value: { dataType, value: JSON.parse(value.toLowerCase()) } } })).name;
    };
    for await (const line of require("readline").createInterface({ input: process.stdin }))
    {
        // a write hangs while reconnecting
        out(await Promise.race([write(...line.split(" ")), new Promise(r => setTimeout(r, 2000, "BadTimeout"))]).catch(e => e.message));
    }
    process.exit();
}

(mode == "server" ? server : client)();
