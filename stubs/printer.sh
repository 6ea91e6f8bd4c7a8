#!/usr/bin/env bash
# Stand-in for a printer: starts CUPS when it isn't running and makes a cups-pdf queue, PDF, the
# default printer. Printed pages land as PDF files in the printing user's ~/PDF.
set -euo pipefail
pgrep -x cupsd >/dev/null || { cupsd; sleep 1; }
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
lpoptions -d PDF >/dev/null
