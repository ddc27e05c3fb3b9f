#!/usr/bin/python3
# Stand-in for the Modbus TCP device (a PLC or gateway) that vmModbusTcpMaster connects to.
# Serves 10000 coils, discrete inputs, holding and input registers from address 0, all zero at
# start, on 127.0.0.1 and the port given as the first argument. Written for Debian's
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
slave = ModbusSlaveContext(di=block(), co=block(), hr=block(), ir=block(), zero_mode=True)
# single=True: every unit id reaches this one slave (the master sends its slave id as unit id).
context = ModbusServerContext(slaves=slave, single=True)
StartTcpServer(context=context, address=("127.0.0.1", int(sys.argv[1])), allow_reuse_address=True)
