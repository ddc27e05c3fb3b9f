#!/usr/bin/python3
# Stand-in for the Modbus TCP device (a PLC or gateway) that vmModbusTcpMaster connects to.
# Serves unit ids 1 to 10 on 127.0.0.1 and the port given as the first argument, as a gateway with
# ten devices behind it: each has its own 10000 coils, discrete inputs, holding and input registers
# from address 0, all zero at start. Requests for other unit ids get no answer. Written for Debian's
# python3-pymodbus 3.0.0; run with /usr/bin/python3. Runs until it is killed.
import sys

from pymodbus.datastore import (ModbusSequentialDataBlock, ModbusServerContext,
                                ModbusSlaveContext)
from pymodbus.server import StartTcpServer

SIZE = 10000


def block():
    return ModbusSequentialDataBlock(0, [0] * SIZE)


if len(sys.argv) != 2:
    sys.exit("usage: device.py PORT")
# zero_mode=True: protocol address N is block index N (without it pymodbus adds 1).
# The master sends its slave id as unit id.
slaves = {unit: ModbusSlaveContext(di=block(), co=block(), hr=block(), ir=block(), zero_mode=True)
          for unit in range(1, 11)}
context = ModbusServerContext(slaves=slaves, single=False)
StartTcpServer(context=context, address=("127.0.0.1", int(sys.argv[1])), allow_reuse_address=True)
