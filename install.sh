#!/usr/bin/env bash
# The install step that the program's installer does on Windows, for this machine: writes the
# registry key that CsApp.Main reads (InstallDir: the folder of the program's files, given as $1;
# DocDir: the user's documents folder) and makes sure a printer is there: CUPS with Debian's
# virtual PDF printer, which writes printed pages as PDF files to ~/PDF.
set -e
install_dir="$1"
doc_dir="${XDG_DOCUMENTS_DIR:-$HOME/Documents}"
mkdir -p "$doc_dir"
key="/etc/mono/registry/LocalMachine/software/miscellaneous/genogram-maker millennium"
mkdir -p "$key"
cat > "$key/values.xml" <<XML
<values><value name="InstallDir" type="string">$install_dir</value><value name="DocDir" type="string">$doc_dir</value></values>
XML
lpstat -r 2>/dev/null | grep -q "is running" || cupsd
for i in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.1; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
